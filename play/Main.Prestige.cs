// The Main scene's prestige window, as the scene held it (see Main.cs).
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    private static void BuildPrestige()
    {
        Add<PrestizController>(Obj("Prestige", ui));
    }
}
