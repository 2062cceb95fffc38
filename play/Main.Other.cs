// The Main scene's achievements, options and the other windows, as the scene held it (see Main.cs).
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    private static void BuildOther()
    {
        Add<OsiagnieciaController>(Obj("Achievements", ui));
        Add<OpcjeControll>(Obj("Options", ui));
    }
}
