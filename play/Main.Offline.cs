// The Main scene's offline window, piñata shop and ads, as the scene held it (see Main.cs).
// Paths: UI/Offline (the offline window: Time, Money, List, Take, Ad, NoInternet/Close), UI/PiniatsButton (opens
// the shop), UI/Piniats (the shop: BuyGold, BuyCrystals, BuyPermanent, Close), UI/AdWindow (First/Cancel, Waiting),
// UI/BonusAd (Description, Watch with its Counting), UI/BonusTimer/Time.
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>The shop's hour slots besides the free one: temporary (gold or crystals) and permanent.</summary>
    private const int TEMPORARY_PINIATS = 5, PERMANENT_PINIATS = 4;

    private static void BuildOffline()
    {
        // The offline window is a canvas of its own, off until PopUp.
        GameObject window = Obj("Offline", ui);
        PiniatOfflineController offline = Add<PiniatOfflineController>(window);
        window.AddComponent<Animator>();
        offline.canvasOffline = window.AddComponent<Canvas>();
        offline.canvasOffline.enabled = false;
        window.AddComponent<OknaCanvasScript>();
        offline.timeOfflineText = OfflineText(window, "Time", "");
        offline.moneyOfflineText = OfflineText(window, "Money", "");
        offline.piniatList = Obj("List", window);
        offline.piniatList.AddComponent<GridLayoutGroup>();
        offline.piniatPrefab = Engine.Asset("PiniatOffline");
        PiniatOfflineScript icon = offline.piniatPrefab.AddComponent<PiniatOfflineScript>();
        icon.icon = Obj("Icon", offline.piniatPrefab).AddComponent<Image>();
        icon.procentText = OfflineText(offline.piniatPrefab, "Procent", "");
        icon.piniatParticle = Obj("Particle", offline.piniatPrefab, false);
        offline.Take = Btn(window, "Take", "Take", offline.Hide);
        offline.ad = Btn(window, "Ad", "Double it: watch an ad", offline.DoubleRewardWithAd);
        offline.particleAd = Obj("ParticleAd", window, false);
        offline.moneyAnimAd = offline.moneyOfflineText.gameObject.AddComponent<Animator>();
        offline.NoInternet = Obj("NoInternet", window, false);
        Label(offline.NoInternet, "Text", "No internet connection");
        Btn(offline.NoInternet, "Close", "OK", offline.HideNoInternet);

        // The shop: one free hour (id -1, always shown as bought), then the slots to buy.
        GameObject shop = Obj("Piniats", ui);
        PiniatController piniat = Add<PiniatController>(shop);
        shop.AddComponent<Animator>();
        piniat.piniatsTime = OfflineText(shop, "Hours", "");
        piniat.boughtPiniatsCount = 1;
        PiniatSlot(shop, "Free", -1);
        for (int i = 0; i < TEMPORARY_PINIATS; i++)
        {
            piniat.piniatsPrestige.Add(PiniatSlot(shop, "Temporary" + (i + 1), i));
        }
        for (int i = 0; i < PERMANENT_PINIATS; i++)
        {
            piniat.piniatsPermanent.Add(PiniatSlot(shop, "Permanent" + (i + 1), i));
        }
        piniat.buyButtonGold = Btn(shop, "BuyGold", "+1h for $2 000", piniat.BuyForGold);
        piniat.buyButton = Btn(shop, "BuyCrystals", "+1h for 15 crystals", piniat.BuyForPrestige);
        piniat.buyButtonPermanent = Btn(shop, "BuyPermanent", "+1h forever for 50 crystals", piniat.BuyPermanent);
        // Out of reach until PopUp shows the shop and checks the prices.
        piniat.buyButtonGold.interactable = piniat.buyButton.interactable = piniat.buyButtonPermanent.interactable = false;
        Btn(shop, "Close", "Close", piniat.Hide);
        Button open = Btn(ui, "PiniatsButton", "Offline earnings", piniat.PopUp);
        Add<ButtonInactiveHide>(open.gameObject);
        gm.Piniats = open.gameObject;

        // The windows around a rewarded ad.
        GameObject adWindowObject = Obj("AdWindow", ui);
        AdWindow adWindow = Add<AdWindow>(adWindowObject);
        adWindow.adWindowFirst = Obj("First", adWindowObject, false);
        Label(adWindow.adWindowFirst, "Text", "An ad starts in a moment");
        Btn(adWindow.adWindowFirst, "Cancel", "Cancel", adWindow.Cancel);
        adWindow.adWindowWaitingForAd = Obj("Waiting", adWindowObject, false);
        Label(adWindow.adWindowWaitingForAd, "Text", "Waiting for the ad...");

        // The ad bonus: its offer, and the countdown shown on the main screen while it runs.
        GameObject bonusObject = Obj("BonusAd", ui);
        BonusAd bonusAd = Add<BonusAd>(bonusObject);
        bonusAd.opisBonus = OfflineText(bonusObject, "Description", "").gameObject;
        bonusAd.watchAdButton = Btn(bonusObject, "Watch", "Watch an ad", bonusAd.BonusRewardWithAd);
        bonusAd.ad = Obj("AdIcon", bonusAd.watchAdButton.gameObject).AddComponent<Image>();
        bonusAd.counting = OfflineText(bonusAd.watchAdButton.gameObject, "Counting", "");
        bonusAd.counting.gameObject.SetActive(false);
        bonusAd.bonusTimer = Obj("BonusTimer", ui, false);
        bonusAd.countingTimer = OfflineText(bonusAd.bonusTimer, "Time", "");
        bonusAd.countingTimer.gameObject.SetActive(false);

        Add<NotificationController>(Obj("Notifications", ui));
    }

    private static TextMeshProUGUI OfflineText(GameObject parent, string name, string text)
    {
        TextMeshProUGUI tmp = Obj(name, parent).AddComponent<TextMeshProUGUI>();
        tmp.text = text;
        return tmp;
    }

    /// <summary>A slot of the shop: the icon bought or not, and its hour.</summary>
    private static GameObject PiniatSlot(GameObject shop, string name, int id)
    {
        GameObject go = Obj(name, shop);
        PiniatScript slot = Add<PiniatScript>(go);
        slot.id = id;
        slot.activeIcon = Obj("Active", go).AddComponent<Image>();
        slot.inactiveIcon = Obj("Inactive", go).AddComponent<Image>();
        slot.hour = OfflineText(go, "Hour", "1h");
        return go;
    }
}
