// The Main scene's pet window and donuts, as the scene held it (see Main.cs).
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    private static void BuildPet()
    {
        Add<PetController>(Obj("Pet", ui));
        Add<DonutController>(Obj("Donuts", ui));
    }
}
