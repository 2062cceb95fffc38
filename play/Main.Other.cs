// The Main scene's achievements, options and the other windows, as the scene held it (see Main.cs).
// Paths: UI/AchievementsButton (its child Ready shows while a reward waits), UI/Achievements (Row0..Row14, each
// with Claim; TapCount/Claim; Close; GooglePlay), UI/AchievementPopUp, UI/OptionsButton, UI/Options (Music, Sound, Language,
// Languages/English|Polish, QualityButton, Quality/Low|Medium|High|Close, Cloud/Save|Load, Exit; Profile is
// Main.Bonuses.cs'), UI/LeaderboardButton, UI/Exit (Yes, No), UI/Cheats (one button per cheat), UI/FPS,
// World 1..5/Sign. Also the prefabs loaded by Resources path (Prefab, the host's Resources.PrefabProvider).
using I2.Loc;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>The counter each achievement row (by ID) follows; rows 11-14 are the lands 2-5.</summary>
    private static readonly string[] achievementCounters =
    {
        "Ile klikniec", "Ile kasa", "Ile na sekunde", "Ile ulepszen", "Ile prestizy", "Zarobek ogolny",
        "Ile kart", "ile", "Ilosc punktow prestizu", "Ile skrzynek", "Ilosc krysztalow"
    };
    /// <summary>
    /// Each title sits at the same index as its counter in achievementCounters, and both arrays
    /// have 11 entries. Rows 0 to 10 use both arrays; rows 11 to 14 use neither.
    /// </summary>
    private static readonly string[] achievementTitles =
    {
        "Taps", "Tap money", "Income per second", "Upgrades", "Prestiges", "Money earned",
        "Cards", "Achievements", "Prestige points", "Crates", "Crystals"
    };

    /// <summary>
    /// The sign loop reads gm.Worlds[0..4], so the five worlds must already exist when this runs.
    /// Achievements and options come first, then the leaderboard button, the pop-up, the FPS
    /// counter and the signs, with the cheat panel last.
    /// </summary>
    private static void BuildOther()
    {
        BuildAchievements();
        BuildOptions();
        // GooglePlayInit.Instance is looked up only when the button is clicked, not while the
        // scene is built.
        Btn(ui, "LeaderboardButton", "Leaderboard", () => GooglePlayInit.Instance.ShowLeaderboardUI());

        PopUpOsiagniecie popUp = Add<PopUpOsiagniecie>(Obj("AchievementPopUp", ui));
        popUp.opis = Label(popUp.gameObject, "Description", "").GetComponent<Text>();
        popUp.anim = popUp.gameObject.AddComponent<Animator>();
        popUp.button = Btn(popUp.gameObject, "Button", "OK", null);
        popUp.audioOsiagniecie = SoundObject(popUp.gameObject, "Audio");

        FPScounter fps = Add<FPScounter>(Obj("FPS", ui));
        fps.fpsPlaceholder = Label(fps.gameObject, "Text", "");

        // w runs from 1 to 5. It picks gm.Worlds[w - 1] and becomes the sign's id, so the ids are
        // 1-based world numbers: the sign in gm.Worlds[0] gets id 1.
        for (int w = 1; w <= 5; w++)
        {
            GameObject sign = Obj("Sign", gm.Worlds[w - 1]);
            sign.AddComponent<BoxCollider2D>();
            sign.AddComponent<Animator>();
            SignTapScript signTap = Add<SignTapScript>(sign);
            signTap.id = w;
            signTap.sound = sign.AddComponent<AudioSource>();
        }
        BuildCheats();
    }

    private static void BuildAchievements()
    {
        GameObject window = Obj("Achievements", ui);
        OsiagnieciaController achievements = Add<OsiagnieciaController>(window);
        window.AddComponent<Animator>();
        achievements.blur = Obj("Blur", window, false);
        achievements.blur.AddComponent<Animator>();
        achievements.crystal = Engine.Asset("AchievementCrystal");
        achievements.parent = Obj("Crystals", window).transform;
        // The ids run from 0 to 14. Ids 0 to 10 index the 11-entry counter and title arrays, and
        // ids 11 to 14 become the land rows.
        for (int id = 0; id < 15; id++)
        {
            achievements.achievements.Add(AchievementRow(achievements, id));
        }
        // The Close button is kept in a variable so the tap-count object can be switched off from
        // it below.
        Button close = Btn(window, "Close", "Close", achievements.Hide);
        Btn(window, "GooglePlay", "Google Play", achievements.ShowAchievementUI);

        // The tap-count reward reads the taps when it is switched on: the window's open and close switch it.
        OsiagnieceIleKlikniec taps = Add<OsiagnieceIleKlikniec>(Obj("TapCount", window, false));
        taps.Postep = Obj("Bar", taps.gameObject).AddComponent<Image>().transform;
        taps.Odbierz = Btn(taps.gameObject, "Claim", "Claim", taps.OdbierzNagrode);
        close.onClick.AddListener(() => taps.gameObject.SetActive(false));

        // The open button ends up with three listeners, called in this order: PopUp, switching
        // TapCount on, then SetNotInteractable.
        Button open = Btn(ui, "AchievementsButton", "Achievements", achievements.PopUp);
        open.onClick.AddListener(() => taps.gameObject.SetActive(true));
        ButtonInactiveHide hide = Add<ButtonInactiveHide>(open.gameObject);
        hide.anim = open.gameObject.AddComponent<Animator>();
        open.onClick.AddListener(hide.SetNotInteractable);
        // gm keeps the button, its Animator and the hidden Ready marker, so the "!" can be
        // switched on from outside this window.
        gm.Achievements = open.gameObject;
        gm.osiagniecieAnimIcon = hide.anim;
        gm.osiagniecieParticleIcon = Obj("Ready", open.gameObject, false);
        Label(gm.osiagniecieParticleIcon, "Text", "!");
    }

    private static OsiagnieciaPostep AchievementRow(OsiagnieciaController achievements, int id)
    {
        GameObject go = Obj("Row" + id, achievements.gameObject);
        OsiagnieciaPostep row = Add<OsiagnieciaPostep>(go);
        row.ID = id;
        // Lands start at 2, so the row id minus 9 gives the land: id 11 gives land 2 and id 14
        // gives land 5. Ids up to 10 get 0.
        row.LandID = id > 10 ? id - 9 : 0;
        // Land rows get an empty counter name because achievementCounters holds only 11 entries
        // and id 11 would be past its end.
        row.nazwa = id > 10 ? "" : achievementCounters[id];
        Label(go, "Name", id > 10 ? "Unlock land " + row.LandID : achievementTitles[id]);
        row.IlePostep = Obj("Progress", go).AddComponent<TextMeshProUGUI>();
        row.Postep = Obj("Bar", go).AddComponent<Image>();
        row.audioOsiagniecieOdbierz = SoundObject(go, "Audio");
        row.startPosition = go.transform;
        // Row 2 gets the per-second handler, rows 11 to 14 the land handler, and every other row
        // the plain one. The cast to UnityAction gives the conditional expression one type, which
        // method groups alone don't have.
        UnityAction claim = id == 2 ? row.OdbierzNagrodePerSec : id > 10 ? row.TakeRewardForLandsAchievement : (UnityAction)row.OdbierzNagrode;
        row.Odbierz = Btn(go, "Claim", "Claim", claim);
        // The claim is then reported to the sign-in service (ID 7 has no platform achievement).
        if (id > 10)
        {
            // The lambda reads row.LandID when clicked. It runs after the claim handler, because
            // it was added after the button was built with that handler.
            row.Odbierz.onClick.AddListener(() => achievements.ShowGPGsAchievementLands(row.LandID));
        }
        else if (id != 7)
        {
            row.Odbierz.onClick.AddListener(() => achievements.ShowGPGsAchievements(id));
        }
        return row;
    }

    private static void BuildOptions()
    {
        GameObject window = Obj("Options", ui);
        OpcjeControll options = Add<OpcjeControll>(window);
        options.tlo = Obj("Background", window);
        options.music = Obj("BackgroundMusic", window).AddComponent<AudioSource>();
        // Play is called here while the scene is built, and no clip is assigned in this code.
        options.music.Play();
        // Resources.Load returns null for a missing path, so each sprite below must exist at its
        // path under a Resources folder.
        options.musicOn = Resources.Load<Sprite>("Options/MusicOn");
        options.musicOff = Resources.Load<Sprite>("Options/MusicOff");
        options.soundMax = Resources.Load<Sprite>("Options/SoundMax");
        options.soundMin = Resources.Load<Sprite>("Options/SoundMin");
        options.soundOff = Resources.Load<Sprite>("Options/SoundOff");
        options.musicButton = Btn(window, "Music", "Music", options.MusicOnOff);
        options.soundButton = Btn(window, "Sound", "Sound", options.SoundVolume);
        Btn(ui, "OptionsButton", "Options", options.Opcje);

        GameObject languages = Obj("Languages", window);
        JezykController jezyk = Add<JezykController>(languages);
        jezyk.Image = Obj("Flag", languages);
        jezyk.Image.AddComponent<Image>();
        // Each name serves as the button's name, the flag sprite prefix (e.g. Flags/PolishActive)
        // and I2's language name. Its index is the number passed to ChangeLanguage: English 0,
        // Polish 1.
        string[] names = { "English", "Polish" };
        for (int i = 0; i < names.Length; i++)
        {
            // The copy is needed because every lambda in a C# for loop shares the one variable i.
            // Without it, both flags would call ChangeLanguage(2) after the loop ends.
            int numer = i;
            jezyk.jezykiActive.Add(Resources.Load<Sprite>("Flags/" + names[i] + "Active"));
            jezyk.jezykiInActive.Add(Resources.Load<Sprite>("Flags/" + names[i] + "Inactive"));
            Button flag = Btn(languages, names[i], names[i], () => jezyk.ChangeLanguage(numer));
            // Each flag also carries I2's set-language component, its onClick calling ApplySetLanguage.
            SetLanguage setLanguage = Add<SetLanguage>(flag.gameObject);
            setLanguage._Language = names[i];
            // On a click, ChangeLanguage runs first and I2's ApplySetLanguage second.
            flag.onClick.AddListener(setLanguage.ApplySetLanguage);
            jezyk.buttons.Add(flag);
        }
        // The ListaController sits on the Languages object. The Language button reaches that list
        // only through PopAndHide.
        Btn(window, "Language", "Language", Add<ListaController>(languages).PopAndHide);

        // The quality window starts inactive inside Options. The index copy below follows the same
        // closure rule as the language buttons: Low passes 0, Medium 1, High 2.
        GameObject qualityWindow = Obj("Quality", window, false);
        QualityControlloer quality = Add<QualityControlloer>(qualityWindow);
        string[] levels = { "Low", "Medium", "High" };
        for (int i = 0; i < levels.Length; i++)
        {
            int index = i;
            Btn(qualityWindow, levels[i], levels[i], () => quality.SetQuality(index));
        }
        Btn(qualityWindow, "Close", "Close", quality.CloseQuality);
        Btn(window, "QualityButton", "Quality", quality.OpenQuality);

        // The Save and Load panels start inactive. The Save and Load buttons sit beside them on
        // the same Cloud object.
        ProfileSaveScript cloud = Add<ProfileSaveScript>(Obj("Cloud", window));
        cloud.Save = Obj("SavePanel", cloud.gameObject, false);
        Label(cloud.Save, "Text", "Save");
        cloud.Load = Obj("LoadPanel", cloud.gameObject, false);
        Label(cloud.Load, "Text", "Load");
        Btn(cloud.gameObject, "Save", "Save", cloud.SaveGame);
        Btn(cloud.gameObject, "Load", "Load", cloud.LoadGame);

        // The dialog is a child of ui, not of the Options window, so it can show on its own. The
        // Options Exit button only activates it.
        GameObject exitDialog = Obj("Exit", ui, false);
        ExitScript exit = Add<ExitScript>(exitDialog);
        Label(exitDialog, "Text", "Quit the game?");
        Btn(exitDialog, "Yes", "Yes", exit.Exit);
        Btn(exitDialog, "No", "No", exit.Cancel);
        Btn(window, "Exit", "Exit", () => exitDialog.SetActive(true));
    }

    private static void BuildCheats()
    {
        GameObject panel = Obj("Cheats", ui);
        add10 cheats = Add<add10>(panel);
        cheats.uwaga = Obj("Warning", panel, false);
        Btn(cheats.uwaga, "Yes", "Add 18446744073709551615", cheats.addover9000);
        Btn(panel, "Prestige", "+10000 prestige points", cheats.add10k);
        Btn(panel, "Money", "+$1000000000", cheats.add100b);
        Btn(panel, "Money100m", "+$100000000", cheats.add100m);
        Btn(panel, "Money1e15", "+$10^15", cheats.add100ac);
        Btn(panel, "Money1e18", "+$10^18", cheats.add100ad);
        Btn(panel, "Money1e21", "+$10^21", cheats.add1000000);
        Btn(panel, "Over9000", "Over 9000", cheats.Uwaga);
        Btn(panel, "Crystals", "+1000000000 crystals", cheats.add100);
        // 3600 seconds is one hour. The promo button below adds the same amount.
        Btn(panel, "Hour", "+1 hour played", () => cheats.addSeconds(3600));
        Btn(panel, "PromoHour", "+1 hour promo", () => cheats.addPromoSeconds(3600));
        Btn(panel, "Taps", "+1000 taps", cheats.tap);
        Btn(panel, "Treats", "+10 treats", () => cheats.treats(10));
        Btn(panel, "Card", "Random card", cheats.addKarta);
        Btn(panel, "Cards", "12 cards", cheats.add12kart);
        Btn(panel, "Daily", "Daily login", cheats.Daily1);
        Btn(panel, "CancelDonut", "Cancel donut", cheats.cancelDonut);
        Btn(panel, "NextDonut", "Next donut", cheats.NextDonut);
        Btn(panel, "TutorialOff", "Tutorial off", cheats.OffTutorial);
    }

    /// <summary>
    /// The GameObject is returned, not its AudioSource, because the fields it fills
    /// (audioOsiagniecie, audioOsiagniecieOdbierz) hold GameObjects.
    /// </summary>
    private static GameObject SoundObject(GameObject parent, string name)
    {
        GameObject go = Obj(name, parent);
        go.AddComponent<AudioSource>();
        return go;
    }

    /// <summary>The prefabs that the game loads by Resources path (Resources.PrefabProvider).</summary>
    public static GameObject Prefab(string path)
    {
        // Only these two paths build anything, and any other path returns null.
        switch (path)
        {
            case "Prefabs/PopUpTextParent":
            case "Prefabs/CritTextParent":
                // Cutting off the 8 characters of "Prefabs/" names the root after the prefab:
                // "Prefabs/CritTextParent" becomes "CritTextParent".
                GameObject go = new GameObject(path.Substring("Prefabs/".Length));
                GameObject text = Label(go, "Text", "");
                // FloatText sits on the root, while the Animator it is given sits on the Text
                // child.
                go.AddComponent<FloatText>().animator = text.AddComponent<Animator>();
                return go;
            default:
                return null;
        }
    }
}
