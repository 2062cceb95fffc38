// The Main scene's cards panel, as the scene held it (see Main.cs).
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    private static void BuildCards()
    {
        KartyController cards = Add<KartyController>(Obj("Cards", ui));
        skipFields[typeof(KartyController)] = new[] { "selectedCard", "kartaPrefab" };
    }
}
