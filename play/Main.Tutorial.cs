// The Main scene's tutorial, as the scene held it (see Main.cs).
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    private static void BuildTutorial()
    {
        Add<TutorialScript>(Obj("Tutorial", ui));
    }
}
