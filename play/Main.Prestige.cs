// The Main scene's prestige window, as the scene held it (see Main.cs): the prestige button (GM.Prestige),
// UI/Prestige/Window with the points held, the progress or the points a prestige gives (Get/Prestige opens
// the confirmation Uwaga: Confirm, PrestizAD for crystals, Cancel), the 36 upgrade rows Upgrades/UpgradeN
// (Buy), Close; and UI/Reset with the ResetScene and ResetGame buttons.
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>
    /// Bonus percent shown per use of each of the 36 upgrades, in PrestizController.UpdatePrestiz's order:
    /// cheaper upgrades (all, worlds 1-5, buildings B-E) 2% (x0.98), more building money 75%, more
    /// earnings (worlds 1-5, buildings B-E) 50%, more tap money (all, worlds 1-5) 20%, faster earnings
    /// (all, worlds 1-5, buildings B-E) 10% (x0.9).
    /// </summary>
    private static readonly int[] prestigeBonus =
        { 2, 2, 2, 2, 2, 2, 2, 2, 2, 2, 75, 50, 50, 50, 50, 50, 50, 50, 50, 50, 20, 20, 20, 20, 20, 20, 10, 10, 10, 10, 10, 10, 10, 10, 10, 10 };

    private static void BuildPrestige()
    {
        GameObject root = Obj("Prestige", ui);
        PrestizController prestige = Add<PrestizController>(root);
        // Income's prestige factor (Obiekt_controll.CurrentMoneyAmount): 1 leaves the money as it is.
        prestige.prestigeProcent = 1;

        Button open = Btn(ui, "PrestigeButton", "Prestige", null);
        ButtonInactiveHide openHide = Add<ButtonInactiveHide>(open.gameObject);
        open.onClick.AddListener(openHide.SetNotInteractable);
        open.onClick.AddListener(prestige.PopUp);
        gm.Prestige = open.gameObject;
        prestige.prestizAnimIcon = open.gameObject.AddComponent<Animator>();
        prestige.ParticleAnimIcon = Obj("Particle", open.gameObject, false);

        prestige.blur = Obj("Blur", root);
        prestige.blur.AddComponent<Animator>();
        prestige.blur.SetActive(false);
        prestige.prestigeFade = Obj("Fade", root).AddComponent<Animator>();
        GameObject window = Obj("Window", root);
        window.AddComponent<Animator>();
        prestige.PrestizPopUp = window;
        prestige.Posiadasz = PrestigeText(window, "Points");
        prestige.prestigeMoneyAnim = prestige.Posiadasz.gameObject.AddComponent<Animator>();
        prestige.percentWindow = Obj("Progress", window);
        prestige.percentFill = PrestigeText(prestige.percentWindow, "Percent");
        prestige.amountFill = Obj("Fill", prestige.percentWindow).AddComponent<Image>();
        prestige.getWindow = Obj("Get", window, false);
        prestige.ReceivePrestige = PrestigeText(prestige.getWindow, "Receive");
        Btn(prestige.getWindow, "Prestige", "Prestige", prestige.Prestiz);
        Btn(window, "Close", "Close", prestige.Hide);

        GameObject upgrades = Obj("Upgrades", window);
        for (int i = 0; i < prestigeBonus.Length; i++)
        {
            prestige.prestiz.Add(PrestigeUpgrade(upgrades, prestige, i));
        }

        prestige.Uwaga = Obj("Uwaga", root, false);
        prestige.ReceivePrestigeWarning = PrestigeText(prestige.Uwaga, "Receive");
        Btn(prestige.Uwaga, "Confirm", "Prestige", prestige.DodajPrestiz);
        Btn(prestige.Uwaga, "PrestizAD", "Prestige for 100 crystals", prestige.DodajPrestizZaAD);
        Btn(prestige.Uwaga, "Cancel", "Cancel", prestige.PrestizAnuluj);

        Reset reset = Add<Reset>(Obj("Reset", ui));
        Btn(reset.gameObject, "ResetScene", "Reset", reset.ResetScene);
        Btn(reset.gameObject, "ResetGame", "Reset game", reset.ResetGame);
    }

    /// <summary>
    /// Upgrade row i: the world ones (1-5, 11-15, 21-25, 27-31) wait for their world's tap spot; the first
    /// use costs 1 point for the all-worlds ones, 2 for a world's, 3 for a building type's, and each use
    /// doubles the price, up to 10 uses.
    /// </summary>
    private static GameObject PrestigeUpgrade(GameObject parent, PrestizController prestige, int i)
    {
        bool all = i == 0 || i == 10 || i == 20 || i == 26;
        int world = i < 6 ? i : i >= 11 && i < 16 ? i - 10 : i >= 21 && i < 26 ? i - 20 : i >= 27 && i < 32 ? i - 26 : 0;
        GameObject go = Obj("Upgrade" + i, parent);
        Prestiz row = Add<Prestiz>(go);
        row.descriptionId = i;
        row.unlockWorldId = world;
        row.cena = all ? 1 : world > 0 ? 2 : 3;
        row.multiplier = 2f;
        row.maxUzyc = 10;
        row.bonusProcent = prestigeBonus[i];
        row.procent = prestigeBonus[i] + "%";
        row.prestiz_opis = PrestigeText(go, "Description");
        row.procentText = PrestigeText(go, "Bonus");
        GameObject buy = Obj("Buy", go);
        buy.AddComponent<Image>();
        buy.AddComponent<Button>().onClick.AddListener(() => prestige.KupPrestiz(i));
        row.kup = buy;
        row.kupPrestiz = buy;
        row.kup_text = PrestigeText(buy, "Price");
        row.opisKup = PrestigeText(go, "Locked");
        row.opisKup.gameObject.SetActive(false);
        return go;
    }

    private static TextMeshProUGUI PrestigeText(GameObject parent, string name)
    {
        return Obj(name, parent).AddComponent<TextMeshProUGUI>();
    }
}
