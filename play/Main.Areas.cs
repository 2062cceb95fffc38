// The Main scene's windows, each area as the scene held it (see Main.cs).
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    private static void BuildTutorial()
    {
        Add<TutorialScript>(Obj("Tutorial", ui));
    }

    private static void BuildPrestige()
    {
        Add<PrestizController>(Obj("Prestige", ui));
    }

    private static void BuildCards()
    {
        KartyController cards = Add<KartyController>(Obj("Cards", ui));
        skipFields[typeof(KartyController)] = new[] { "selectedCard", "kartaPrefab" };
    }

    private static void BuildCrates()
    {
        Add<SkrzynieController>(Obj("Crates", ui));
        Add<DailyLogin>(Obj("DailyLogin", ui));
    }

    private static void BuildPet()
    {
        Add<PetController>(Obj("Pet", ui));
        Add<DonutController>(Obj("Donuts", ui));
    }

    private static void BuildOffline()
    {
        Add<PiniatOfflineController>(Obj("Offline", ui));
        Add<PiniatController>(Obj("Piniats", ui));
        Add<AdWindow>(Obj("AdWindow", ui));
        Add<BonusAd>(Obj("BonusAd", ui));
        Add<NotificationController>(Obj("Notifications", ui));
    }

    private static void BuildBonuses()
    {
        Add<BonusController>(Obj("Bonuses", ui));
        Add<RemindersController>(Obj("Reminders", ui));
        Add<MonetyControll>(Obj("Shop", ui));
        Add<IAPManager>(Obj("IAP", ui));
        Add<ProfilControll>(Obj("Profile", ui));
    }

    private static void BuildOther()
    {
        Add<OsiagnieciaController>(Obj("Achievements", ui));
        Add<OpcjeControll>(Obj("Options", ui));
    }
}
