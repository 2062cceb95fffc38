// The Main scene's bonus window, reminders, crystal shop and profile, as the scene held it (see Main.cs).
// Paths: UI/BonusButton opens UI/Bonuses (rows Bonus1..Bonus12, each bought with its Kup; Bonus9-11 are the
// instant money; UI/Bonuses/Close), UI/Reminders/MoreEarnings|CheapUpgrades|PromoCrystals (Window/Open,
// Window/Close), UI/Reminders/CrystalTap, UI/CrystalsButton opens UI/CrystalShop (Product1..4 with Buy; Close),
// UI/Options/Profile opens UI/Profile (UI/Profile/Close).
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>Bonus1..Bonus12: crystal price, price factor per level, levels, percent per level, description
    /// (-1: an instant money row, Bonus9-11).</summary>
    private static readonly (int cena, float multiplier, int ilosc, float procent, int opis)[] bonusRows =
    {
        (20, 2f, 10, 100, 0), (10, 1.5f, 10, 25, 1), (10, 1.5f, 10, 20, 2), (15, 1.5f, 10, 5, 3),
        (15, 1.5f, 10, 2, 4), (25, 1.5f, 10, 5, 5), (15, 1.5f, 10, 2, 6), (15, 1.5f, 10, 2, 7),
        (10, 1f, 1, 0, -1), (50, 1f, 1, 0, -1), (120, 1f, 1, 0, -1), (10, 1.5f, 15, 30, 8),
    };
    /// <summary>
    /// Looked up by row index minus 8 in BonusRow, so the order gives Bonus9, Bonus10 and Bonus11
    /// their texts.
    /// </summary>
    private static readonly string[] instantMoneyLabels = { "1 min of income", "20 min of income", "1 h of income" };
    /// <summary>
    /// Each pair becomes Product1..Product4 in this order, with that store id and crystal count.
    /// </summary>
    private static readonly (string id, int count)[] crystalProducts =
    {
        ("crystals_100", 100), ("crystals_550", 550), ("crystals_1200", 1200), ("crystals_2500", 2500),
    };

    /// <summary>
    /// The reminders take the bonus and shop canvases and the rows Bonus1 and Bonus7, so they are
    /// wired only after those exist. BuildProfileButton later finds the profile window by type, so
    /// this must run before it.
    /// </summary>
    private static void BuildBonuses()
    {
        BonusController bonuses = Add<BonusController>(Obj("Bonuses", ui));
        GameObject window = bonuses.gameObject;
        window.AddComponent<Animator>();
        // Each window has a canvas of its own, off until its button opens it; Close turns it off again.
        Canvas bonusCanvas = window.AddComponent<Canvas>();
        // While this canvas is off, a typed click on anything in the window is refused as not
        // interactable, and show leaves out all its texts.
        bonusCanvas.enabled = false;
        OknaCanvasScript bonusWindow = window.AddComponent<OknaCanvasScript>();
        bonuses.blur = Obj("Blur", window, false);
        bonuses.blur.AddComponent<Animator>();
        bonuses.ScrollBarBonus = Obj("ScrollBar", window);
        bonuses.ScrollBarBonus.AddComponent<Scrollbar>();
        // Invisible is added after the handler given to Btn, so a click on Close runs that handler
        // first, then hides the canvas.
        Btn(window, "Close", "Close", bonuses.Hide).onClick.AddListener(bonusWindow.Invisible);
        List<Bonus> rows = new List<Bonus>();
        for (int i = 0; i < bonusRows.Length; i++)
        {
            rows.Add(BonusRow(window, i));
        }
        // Both fields hold the same rows in the same order: index i is the object Bonus(i+1).
        bonuses.bonuses = rows.ToArray();
        bonuses.bonus = rows.ConvertAll(b => b.gameObject);
        // Index i - 8 picks one of these for rows 8 to 10. For example, i = 9 (Bonus10) gets
        // NatychmiastowaKasaMiddle.
        UnityAction[] instant = { rows[8].NatychmiastowaKasaMin, rows[9].NatychmiastowaKasaMiddle, rows[10].NatychmiastowaKasaLarge };
        for (int i = 0; i < rows.Count; i++)
        {
            // Every Kup gets exactly one handler here: an instant-money call for Bonus9-11, and
            // Kup for every other row.
            rows[i].kup.GetComponent<Button>().onClick.AddListener(i >= 8 && i <= 10 ? instant[i - 8] : rows[i].Kup);
        }
        // Bonus1 and Bonus7 also back the reminder offers. Their Kup gets a second listener, so
        // one click runs Kup and then buyPromoBonus with that offer's key.
        Bonus moreEarnings = rows[0], cheapUpgrades = rows[6];
        moreEarnings.kup.GetComponent<Button>().onClick.AddListener(() => moreEarnings.buyPromoBonus("Bonus_building_earnings"));
        cheapUpgrades.kup.GetComponent<Button>().onClick.AddListener(() => cheapUpgrades.buyPromoBonus("Bonus_lower_building_upgrades_prices"));

        // The button is made with no handler. On a click, its three listeners below run in the
        // order they are added: show the canvas, pop up the window, then make the button not
        // interactable.
        Button bonusButton = Btn(ui, "BonusButton", "Bonuses", null);
        gm.Bonus = bonusButton.gameObject;
        ButtonInactiveHide bonusButtonHide = Add<ButtonInactiveHide>(gm.Bonus);
        bonusButtonHide.anim = gm.Bonus.AddComponent<Animator>();
        bonusButton.onClick.AddListener(bonusWindow.Visible);
        bonusButton.onClick.AddListener(bonuses.PopUp);
        bonusButton.onClick.AddListener(bonusButtonHide.SetNotInteractable);

        MonetyControll shop = Add<MonetyControll>(Obj("CrystalShop", ui));
        shop.anim = shop.gameObject.AddComponent<Animator>();
        Canvas shopCanvas = shop.gameObject.AddComponent<Canvas>();
        shopCanvas.enabled = false;
        OknaCanvasScript shopWindow = shop.gameObject.AddComponent<OknaCanvasScript>();
        shop.blur = Obj("Blur", shop.gameObject, false).AddComponent<Animator>();
        Btn(shop.gameObject, "Close", "Close", shop.Hide).onClick.AddListener(shopWindow.Invisible);
        // Each shop product is added to this manager's list as the loop builds it.
        IAPManager iap = Add<IAPManager>(Obj("IAP", ui));
        for (int i = 0; i < crystalProducts.Length; i++)
        {
            GameProduct product = Add<GameProduct>(Obj("Product" + (i + 1), shop.gameObject));
            product.ProductId = crystalProducts[i].id;
            product.Count = crystalProducts[i].count;
            product.CountLabel = Obj("Count", product.gameObject).AddComponent<TextMeshProUGUI>();
            product.PriceLabel = Obj("Price", product.gameObject).AddComponent<TextMeshProUGUI>();
            // Buy runs the product's purchase, then hides the shop canvas.
            Btn(product.gameObject, "Buy", "Buy", product.Buy).onClick.AddListener(shopWindow.Invisible);
            iap.products.Add(product);
        }
        Btn(ui, "CrystalsButton", "Crystals", shopWindow.Visible).onClick.AddListener(shop.PopUp);

        RemindersController reminders = Add<RemindersController>(Obj("Reminders", ui));
        reminders.BonusCanvas = bonusCanvas;
        reminders.BuyCrystalsCanvas = shopCanvas;
        reminders.bonusMoreEarnings = moreEarnings;
        reminders.cheapUpgradesBonus = cheapUpgrades;
        // Open and Close both call the same Hide method; only the flag differs, true for Open and
        // false for Close.
        reminders.BonusMoreEarningsPopUp = Reminder(reminders, "MoreEarnings", "Offer: more building earnings",
            () => reminders.HideBonusMoreEarnings(true), () => reminders.HideBonusMoreEarnings(false));
        reminders.CheapUpgradesPopUp = Reminder(reminders, "CheapUpgrades", "Offer: cheaper building upgrades",
            () => reminders.HideCheapUpgrades(true), () => reminders.HideCheapUpgrades(false));
        // No close action is given, so this reminder gets no Close button. Its Open runs
        // HideAndPop.
        reminders.PromoCrystalsPopUp = Reminder(reminders, "PromoCrystals", "Crystal sale", reminders.HideAndPop, null);
        // Child 0 is the Window that Reminder creates first, so the countdown text sits inside the
        // shown content.
        reminders.timeShow = Obj("Time", reminders.PromoCrystalsPopUp.transform.GetChild(0).gameObject).AddComponent<TextMeshProUGUI>();
        reminders.CrystalTap = Btn(reminders.gameObject, "CrystalTap", "Crystal sale", reminders.ShowPromo).gameObject;
        // While it is inactive, a typed click on UI/Reminders/CrystalTap is answered as not
        // interactable.
        reminders.CrystalTap.SetActive(false);
        reminders.time = Obj("PromoTime", reminders.gameObject, false).AddComponent<TextMeshProUGUI>();

        ProfilControll profile = Add<ProfilControll>(Obj("Profile", ui));
        profile.gameObject.AddComponent<Animator>();
        // The profile's canvas starts off, like the other windows, and BuildProfileButton wires
        // what turns it on.
        profile.gameObject.AddComponent<Canvas>().enabled = false;
        profile.gameObject.AddComponent<OknaCanvasScript>();
        Obj("Blur", profile.gameObject).AddComponent<Animator>();
    }

    /// <summary>The profile button on the options window (built in Main.Other.cs) and the profile's close button.</summary>
    private static void BuildProfileButton()
    {
        // Both lookups need their objects already built: the options from Main.Other.cs and the
        // profile from BuildBonuses. Otherwise the accesses below hit null.
        OpcjeControll options = Object.FindObjectOfType<OpcjeControll>();
        ProfilControll profile = Object.FindObjectOfType<ProfilControll>();
        options.profil = profile.GetComponent<Animator>();
        // Finds the child by name, so it depends on the "Blur" object added in BuildBonuses.
        options.profilBlur = profile.transform.Find("Blur").GetComponent<Animator>();
        OknaCanvasScript profileWindow = profile.GetComponent<OknaCanvasScript>();
        // The open and close buttons both call PopUpProfil. Opening shows the canvas first;
        // closing hides it after PopUpProfil.
        Btn(options.gameObject, "Profile", "Profile", profileWindow.Visible).onClick.AddListener(options.PopUpProfil);
        Btn(profile.gameObject, "Close", "Close", options.PopUpProfil).onClick.AddListener(profileWindow.Invisible);
    }

    private static Bonus BonusRow(GameObject window, int i)
    {
        GameObject go = Obj("Bonus" + (i + 1), window);
        Bonus bonus = Add<Bonus>(go);
        bonus.anim = go.AddComponent<Animator>();
        (bonus.cena, bonus.multiplier, bonus.ilosc, bonus.procent, bonus.descriptionId) = bonusRows[i];
        // Only rows 8 to 10 (Bonus9-11) carry -1, so only they take the branch below. This keeps i
        // - 8 within 0..2.
        bool instant = bonus.descriptionId < 0;
        TextMeshProUGUI description = Obj("Description", go).AddComponent<TextMeshProUGUI>();
        bonus.opisBonus = description.gameObject;
        bonus.count = Label(go, "Percent", "");
        bonus.iloscBonus = Label(go, "Level", "");
        bonus.kup = Obj("Kup", go);
        bonus.kup.AddComponent<Button>();
        bonus.kup.AddComponent<Image>();
        // The price text sits under Kup, so it goes inside the button.
        Obj("Price", bonus.kup).AddComponent<TextMeshProUGUI>();
        if (instant)
        {
            // For example, i = 10 gives "1 h of income".
            description.text = instantMoneyLabels[i - 8];
            // Instant rows have no percent or level, so both labels are hidden and show skips
            // them.
            bonus.count.SetActive(false);
            bonus.iloscBonus.SetActive(false);
            bonus.instantMoney = Obj("InstantMoney", go).AddComponent<TextMeshProUGUI>();
            bonus.instantMoney.gameObject.AddComponent<Animator>();
        }
        return bonus;
    }

    /// <summary>A reminder popup: its Animator, and the shown content in its first child.</summary>
    private static Animator Reminder(RemindersController reminders, string name, string offer, UnityAction open, UnityAction close)
    {
        GameObject popUp = Obj(name, reminders.gameObject);
        // The content starts inactive, so its Open and Close buttons can't be clicked, nor its
        // text shown, until the reminder turns it on.
        GameObject content = Obj("Window", popUp, false);
        Label(content, "Text", offer);
        Btn(content, "Open", "Open", open);
        if (close != null)
        {
            Btn(content, "Close", "Close", close);
        }
        // The Animator goes on the popup itself, not on its Window content.
        return popUp.AddComponent<Animator>();
    }
}
