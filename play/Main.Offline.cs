// The Main scene's offline window, piñata shop and ads, as the scene held it (see Main.cs).
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    private static void BuildOffline()
    {
        Add<PiniatOfflineController>(Obj("Offline", ui));
        Add<PiniatController>(Obj("Piniats", ui));
        Add<AdWindow>(Obj("AdWindow", ui));
        Add<BonusAd>(Obj("BonusAd", ui));
        Add<NotificationController>(Obj("Notifications", ui));
    }
}
