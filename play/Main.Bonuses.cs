// The Main scene's bonus window, reminders, crystal shop and profile, as the scene held it (see Main.cs).
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    private static void BuildBonuses()
    {
        Add<BonusController>(Obj("Bonuses", ui));
        Add<RemindersController>(Obj("Reminders", ui));
        Add<MonetyControll>(Obj("Shop", ui));
        Add<IAPManager>(Obj("IAP", ui));
        Add<ProfilControll>(Obj("Profile", ui));
    }
}
