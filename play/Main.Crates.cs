// The Main scene's crates and daily-login windows, as the scene held it (see Main.cs).
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    private static void BuildCrates()
    {
        Add<SkrzynieController>(Obj("Crates", ui));
        Add<DailyLogin>(Obj("DailyLogin", ui));
    }
}
