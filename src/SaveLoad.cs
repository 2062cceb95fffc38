using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds the run's state between sessions: loads it from SaveGame at the start of the Main scene and
/// writes it back under the keys of SaveKeyName (regularly, on quit and pause, and before a reload).
/// One Sync pass serves both ways: it writes while saving and reads while loading.
/// </summary>
public class SaveLoad : MonoBehaviour
{
    public static SaveLoad instance;

    /// <summary>
    /// The 20 buildings, each with Obiekt_controll, in the order of GM.buildings.
    /// </summary>
    public List<GameObject> obiekts = new List<GameObject>();
    /// <summary>
    /// The lock of each land from 2 to 5, indexed by land - 2.
    /// </summary>
    public List<Odblokuj> tapUnlocks = new List<Odblokuj>();
    /// <summary>
    /// Unlocked lands by the name of their lock object.
    /// </summary>
    public Dictionary<string, bool> odblokowane = new Dictionary<string, bool>();
    public List<int> idKartOtrzymanych = new List<int>();
    /// <summary>
    /// Seconds played, over all sessions.
    /// </summary>
    public double gameSeconds;
    /// <summary>
    /// Set once the save is in every script; GM starts the scene's game after it.
    /// </summary>
    public bool loaded = false;

    /// <summary>
    /// SaveGame commits at most this often.
    /// </summary>
    private const float SAVE_PERIOD_SEC = 5f;
    /// <summary>
    /// DailyLogin and PiniatOfflineController ask SaveGame.IsFirstLaunch up to the end of the first
    /// connection check (10 s), so a new game is not written on its own before this.
    /// </summary>
    private const float FIRST_SAVE_SEC = 15f;

    private static readonly string[] WORLD_TAP_KEYS =
    {
        SaveKeyName.GM_WORLD2_TAP_UNLOCKED, SaveKeyName.GM_WORLD3_TAP_UNLOCKED,
        SaveKeyName.GM_WORLD4_TAP_UNLOCKED, SaveKeyName.GM_WORLD5_TAP_UNLOCKED
    };

    private bool fromSave;
    private bool saving;
    private bool savingStarted;
    private bool restarting;
    private List<bool> bought = new List<bool>();

    /// <summary>
    /// A save is there when SaveGame could read it: each commit stamps it with its time.
    /// </summary>
    public bool SaveGameFileExists()
    {
        if (!SaveGame.SaveGameExists())
        {
            return false;
        }
        try
        {
            return SaveGame.GetDateTime(SaveKeyName.SAVED_AT) != default(DateTime);
        }
        catch (Exception)
        {
            // SaveGame could not decode the save and serves no values.
            return false;
        }
    }

    void Awake()
    {
        instance = this;
        // SaveGame passes quit and pause on to SaveLoad: it is made now if nothing has made it yet
        // (none is made while the application quits).
        if (SaveGame.Instance == null)
        {
            return;
        }
        fromSave = SaveGameFileExists();
        // A damaged save is dropped as Reset drops one, and Main starts again on a new game.
        restarting = !fromSave && SaveGame.SaveGameExists();
        if (restarting)
        {
            Debug.Log("The saved game cannot be read: a new game starts.");
            SaveGame.ClearSavedGame();
            return;
        }
        if (!fromSave)
        {
            // Counters kept in static fields start again, also after a Reset in the same run.
            TapController.ileKlik = 0;
            TapController.ileKasa = 0;
            Obiekt_controll.IleUlepszen = 0;
            Obiekt_controll.numberOfHolds = 0;
            Obiekt_controll.holdsDone = false;
            PrestizController.ilePrestizy = 0;
            SignTapScript.firstTapSign = false;
            OpenCards.firstPanelOpen = false;
        }
        SyncOwn();
    }

    /// <summary>
    /// Runs before the other scripts' Start (SaveLoad comes first in the scene, as its execution
    /// order had it), after their Awake.
    /// </summary>
    void Start()
    {
        if (restarting)
        {
            SaveGame.Restart();
            return;
        }
        SyncScene();
        ApplyBuildings();
        ApplyLands();
        loaded = true;
        StartCoroutine(SaveRegularly());
    }

    void Update()
    {
        if (loaded)
        {
            gameSeconds += Time.deltaTime;
        }
    }

    IEnumerator SaveRegularly()
    {
        yield return new WaitForSeconds(FIRST_SAVE_SEC);
        savingStarted = true;
        while (true)
        {
            SaveGameLocally(false);
            yield return new WaitForSeconds(SAVE_PERIOD_SEC);
        }
    }

    /// <summary>
    /// Hands every value to SaveGame, which commits it within seconds, or at once when asked.
    /// </summary>
    public void SaveGameLocally(bool forceInstantCommit)
    {
        if (!forceInstantCommit && !fromSave && !savingStarted)
        {
            return;
        }
        if (Write() && forceInstantCommit)
        {
            SaveGame.ForceInstantCommit();
        }
    }

    /// <summary>
    /// Leaving (quit or pause) also schedules the notification for when the offline hours are full.
    /// </summary>
    public void PrepareToQuit()
    {
        SaveGameLocally(true);
        PiniatOfflineController.instance.SetUpNotification();
    }

    /// <summary>
    /// The app may be killed while paused: the flag lets the next start (or SaveGame on resume)
    /// count the time away.
    /// </summary>
    public void PrepareToPause()
    {
        PlayerPrefs.SetString("KilledApkSave", "true");
        SaveGameLocally(true);
        PiniatOfflineController.instance.SetUpNotification();
    }

    /// <summary>
    /// Saves the game as it is and loads Main again from it.
    /// </summary>
    public void Reload()
    {
        Write();
        Restart();
    }

    /// <summary>
    /// Saves what a prestige keeps (prestige points and upgrades, crystals, cards, crates, bonuses,
    /// pet, achievements, lifetime counters) and starts the run again from it: no building bought,
    /// only the first land open, no money, no temporary piniats.
    /// </summary>
    public void Prestige()
    {
        Write();
        SaveGame.SaveBigInteger(SaveKeyName.ALL_MONEY, 0);
        SaveGame.SaveBigInteger(SaveKeyName.MONEY_PER_SEC, 0);
        SaveGame.SaveListBool(SaveKeyName.BULDING_FIELD_IS_BOUGHT, new List<bool>());
        SaveGame.SaveDictionaryStringBool(SaveKeyName.UNLOCKED, new Dictionary<string, bool>());
        foreach (string key in WORLD_TAP_KEYS)
        {
            SaveGame.SaveBool(key, false);
        }
        PiniatController piniat = PiniatController.instance;
        SaveGame.SaveInt(SaveKeyName.PINIAT_COUNT, piniat.boughtPiniatsCount - piniat.boughtPiniatsPrestige);
        SaveGame.SaveInt(SaveKeyName.PINIAT_PRESTIGE, 0);
        SaveGame.SaveListBool(SaveKeyName.PINIAT_PRESTIGE_BOUGHT, new List<bool>());
        Restart();
    }

    void Restart()
    {
        restarting = true;
        SaveGame.ForceInstantCommit();
        SaveGame.Restart();
    }

    bool Write()
    {
        if (!loaded || restarting)
        {
            return false;
        }
        saving = true;
        SyncOwn();
        SyncScene();
        saving = false;
        return true;
    }

    /// <summary>
    /// SaveLoad's own values and the counters kept in static fields.
    /// </summary>
    void SyncOwn()
    {
        Sync(SaveKeyName.UNLOCKED, ref odblokowane);
        Sync(SaveKeyName.ID_CARDS_RECEIVED, ref idKartOtrzymanych);
        Sync(SaveKeyName.INGAME_SECONDS, ref gameSeconds);
        Sync(SaveKeyName.TAP_COUNT, ref TapController.ileKlik);
        Sync(SaveKeyName.TAP_MONEY, ref TapController.ileKasa);
        Sync(SaveKeyName.UPGRADES_COUNT, ref Obiekt_controll.IleUlepszen);
        Sync(SaveKeyName.PRESTIGE_COUNT, ref PrestizController.ilePrestizy);
        Sync(SaveKeyName.OBJECT_NUMBER_OF_HOLDS, ref Obiekt_controll.numberOfHolds);
        Sync(SaveKeyName.OBJECT_HOLDS_DONE, ref Obiekt_controll.holdsDone);
        Sync(SaveKeyName.FIRST_TAP_SIGN, ref SignTapScript.firstTapSign);
        Sync(SaveKeyName.CARDS_PANEL_FIRST_OPEN, ref OpenCards.firstPanelOpen);
    }

    /// <summary>
    /// The state held by the scene's scripts.
    /// </summary>
    void SyncScene()
    {
        GM gm = GM.instance;
        Sync(SaveKeyName.ALL_MONEY, ref gm.AllMoney);
        Sync(SaveKeyName.MONEY_PER_SEC, ref gm.moneyPerSec);
        Sync(SaveKeyName.GM_MONEY_EARNED, ref gm.zarobionaKasa);
        Sync(SaveKeyName.GM_MAXMONEY_PER_SEC, ref gm.maxMoneyPerSec);
        Sync(SaveKeyName.GM_ONLINE_BUILDING_INCOME, ref gm.lastOnlineBuildingsIncome);
        Sync(SaveKeyName.GM_LAST_ONLINE_DATE_TIME, ref gm.lastOnlineDateTime);
        Sync(SaveKeyName.GM_ALL_CRYSTALS, ref gm.AllCrystals);
        Sync(SaveKeyName.GM_CRYSTALS_COUNT, ref gm.totalCrystals);
        Sync(SaveKeyName.GM_PRESTIGE, ref gm.posiadanePrestize);
        Sync(SaveKeyName.GM_CARD_COUNT, ref gm.ileKart);
        Sync(SaveKeyName.GM_CRATES_COUNT, ref gm.ileSkrzynek);
        Sync(SaveKeyName.GM_ACHIEVEMENTS_COUNT, ref gm.iloscOsiagniec);
        Sync(SaveKeyName.GM_SWIPEABLE, ref gm.swipeAble);
        Sync(SaveKeyName.SOUND_VOLUME, ref gm.soundVolume);
        Sync(SaveKeyName.MUSIC_VOLUME, ref gm.musicActive);
        for (int i = 0; i < WORLD_TAP_KEYS.Length; i++)
        {
            Sync(WORLD_TAP_KEYS[i], ref gm.Worlds[i + 1].GetComponent<WorldControll>().tapButtonUnlocked);
        }
        Each(SaveKeyName.ANALYTICS_UNLOCK_FIRST_LAND, tapUnlocks, u => u.firstUnlock, (u, v) => u.firstUnlock = v);

        SyncBuildings();

        KartyController karty = KartyController.instance;
        Sync(SaveKeyName.CARDS_IN_SLOT1, ref karty.cardIdInSlot1);
        Sync(SaveKeyName.CARDS_IN_SLOT2, ref karty.cardIdInSlot2);
        Sync(SaveKeyName.CARDS_IN_SLOT3, ref karty.cardIdInSlot3);

        PrestizController prestiz = PrestizController.instance;
        Sync(SaveKeyName.FIRST_PRESTIGE, ref prestiz.firstPrestige);
        Sync(SaveKeyName.MONEY_WHILE_PRESTIGE, ref prestiz.moneyWhilePrestige);
        Sync(SaveKeyName.MONEY_USED_FOR_PRESTIGE, ref prestiz.moneyUsedForPrestige);
        Sync(SaveKeyName.PRESTIGE_MAX_PRESTIGE, ref prestiz.maxPrestigePoints);
        Sync(SaveKeyName.PRESTIGE_POINTS_EARNED, ref prestiz.prestigePointsEarned);
        Sync(SaveKeyName.PRESTIGE_WITH_CRYSTALS, ref prestiz.prestigeWithCrystals);
        // Prestiz copies its base price in Awake, so the saved one is set after it.
        List<Prestiz> upgrades = Of<Prestiz>(prestiz.prestiz);
        Each(SaveKeyName.PRESTIGE_USE_COUNT, upgrades, p => p.iloscUzyc, (p, v) => p.iloscUzyc = v);
        Each(SaveKeyName.PRESTIGE_PRICE, upgrades, p => p.price, (p, v) => p.price = v);

        PetController pet = PetController.instance;
        Sync(SaveKeyName.PET_READY, ref pet.petReady);
        Sync(SaveKeyName.PET_FIRST_TIME, ref pet.petFirstTime);
        Sync(SaveKeyName.PET_LEVEL, ref pet.petLevel);
        Sync(SaveKeyName.PET_LEVEL_MULTIPLIER, ref pet.petLevelMultiplier);
        Sync(SaveKeyName.PET_CURRENT_TAPS, ref pet.currentTaps);
        Sync(SaveKeyName.PET_TAPS_FOR_LEVEL, ref pet.tapsForLvl);
        Sync(SaveKeyName.PET_TREATS_COUNT, ref pet.treatsCount);
        Sync(SaveKeyName.PET_ACTIVE_PET, ref pet.activePet);
        Each(SaveKeyName.PET_BONUS, pet.petBonuses, b => b.bonus, (b, v) => b.bonus = v);
        Each(SaveKeyName.PET_BONUS_PRICES, pet.petBonuses, b => b.price, (b, v) => b.price = v);
        Each(SaveKeyName.PET_BONUS_CURRENT_PRICE, pet.petBonuses, b => b.currentPrice, (b, v) => b.currentPrice = v);
        Each(SaveKeyName.PET_UNLOCKED_PETS, pet.petForUnlock, p => p.unlocked, (p, v) => p.unlocked = v);

        // Bonus rebuilds its price and multiplier from the count a second after its Start.
        Each(SaveKeyName.BONUSES_USED, Of<Bonus>(BonusController.instance.bonus), b => b.iloscUzytych, (b, v) => b.iloscUzytych = v);
        BonusAd bonusAd = BonusAd.instance;
        Sync(SaveKeyName.BONUS_AD_NOT_AVAILABLE, ref bonusAd.notAvailableBonus);
        Sync(SaveKeyName.BONUS_AD_TIME_LEFT, ref bonusAd.timeBonusLeft);

        SkrzynieController crates = SkrzynieController.instance;
        Sync(SaveKeyName.CRATE_TIMELOG, ref crates.timeLog);
        Sync(SaveKeyName.CRATE_HOUR, ref crates.hour);
        Sync(SaveKeyName.CRATE_MINUTE, ref crates.minute);
        Sync(SaveKeyName.CRATE_SECONDS, ref crates.seconds);
        Sync(SaveKeyName.CRATES_FREE_CRATE, ref crates.freeCratesCount);
        List<SkrzynkaScript> crateTypes = Of<SkrzynkaScript>(crates.skrzynkiBazowe);
        Each(SaveKeyName.CRATES_COUNT, crateTypes, c => c.count, (c, v) => c.count = v);
        Each(SaveKeyName.CRATES_COUNT_CRATE, crateTypes, c => c.crateCount, (c, v) => c.crateCount = v);
        Each(SaveKeyName.CRATES_OPENED_CRATE, crateTypes, c => c.openedCrateCount, (c, v) => c.openedCrateCount = v);

        PiniatController piniat = PiniatController.instance;
        Sync(SaveKeyName.PINIAT_COUNT, ref piniat.boughtPiniatsCount);
        Sync(SaveKeyName.PINIAT_PRESTIGE, ref piniat.boughtPiniatsPrestige);
        Sync(SaveKeyName.PINIAT_PREMANENT, ref piniat.boughtPiniatsPermanent);
        Sync(SaveKeyName.PINIAT_TEMPORARY_ALL, ref piniat.boughtPiniatsPrestigeAll);
        Each(SaveKeyName.PINIAT_PRESTIGE_BOUGHT, Of<PiniatScript>(piniat.piniatsPrestige), p => p.bought, (p, v) => p.bought = v);
        Each(SaveKeyName.PINIAT_PREMANENT_BOUGHT, Of<PiniatScript>(piniat.piniatsPermanent), p => p.bought, (p, v) => p.bought = v);
        PiniatOfflineController offline = PiniatOfflineController.instance;
        Sync(SaveKeyName.PINIAT_AVAILABLE_MONEY, ref offline.piniatAvailable);
        Sync(SaveKeyName.PINIAT_LAST_TIME_OFFLINE, ref offline.lastTimeOflline);

        Sync(SaveKeyName.DAILY_LOG, ref DailyLogin.instance.numberOfSequentialDailyLogins);

        OsiagnieciaController achievements = OsiagnieciaController.instance;
        Sync(SaveKeyName.ACHIEVEMENT_CHECKED, ref achievements.checkedGPGs);
        Each(SaveKeyName.ACHIEVEMENT_LEVELS, achievements.achievements, a => a.level, (a, v) => a.level = v);
        Each(SaveKeyName.ACHIEVEMENT_LAST_LEVEL, achievements.achievements, a => a.lastPoziom, (a, v) => a.lastPoziom = v);
        Each(SaveKeyName.ACHIEVEMENT_TAKEN, achievements.achievements, a => a.achievementTaken, (a, v) => a.achievementTaken = v);
        Each(SaveKeyName.ACHIEVEMENTS_SHOWED, achievements.achievements, a => a.achievementGPGsShowed, (a, v) => a.achievementGPGsShowed = v);

        TutorialScript tutorial = TutorialScript.instance;
        Sync(SaveKeyName.TUTORIAL_ACTIVE, ref tutorial.tutorial);
        Sync(SaveKeyName.OTHER_TUTORIALS_ACTIVE, ref tutorial.otherTutorials);
        Sync(SaveKeyName.TUTORIAL_ID, ref tutorial.tutorialID);
        Sync(SaveKeyName.TUTORIAL_COUNT, ref tutorial.tutorialsCount);
        Sync(SaveKeyName.TUTORIAL_UPGRADE, ref tutorial.tutorialUpgrade);
        Sync(SaveKeyName.TUTORIAL_SWIPE, ref tutorial.tutorialSwipe);
        Sync(SaveKeyName.TUTORIAL_SWIPE2, ref tutorial.tutorialSwipe2);
        Sync(SaveKeyName.TUTORIAL_SWIPE_STOP, ref tutorial.tutorialSwipeStop);
        Sync(SaveKeyName.TUTORIAL_PINIAT, ref tutorial.tutorialPiniat);
        Sync(SaveKeyName.TUTORIAL_PINIAT_BUY, ref tutorial.tutorialPiniatBuy);
        Sync(SaveKeyName.TUTORIAL_PRESTIGE, ref tutorial.tutorialPrestige);
        Sync(SaveKeyName.TUTORIAL_PRESTIGE_DONE, ref tutorial.tutorialPrestigeDone);
        bool tutorialDone = tutorial.tutorialDone;
        Sync(SaveKeyName.TUTORIAL_DONE, ref tutorialDone);
        tutorial.tutorialDone = tutorialDone;

        RemindersController reminders = RemindersController.instance;
        Sync(SaveKeyName.REMINDERS_TIME_COUNT, ref reminders.ReminderTimeCount);
        Sync(SaveKeyName.REMINDERS_LAST_TIME, ref reminders.lastTime);
        Sync(SaveKeyName.REMINDERS_BONUS1, ref reminders.BonusMoreErningsFirst);
        Sync(SaveKeyName.REMINDERS_BONUS1_ACTIVE, ref reminders.BonusMoreErningsActive);
        Sync(SaveKeyName.REMINDERS_BONUS1_SECONDS_WAIT, ref reminders.BonusMoreErningsWaitingTime);
        Sync(SaveKeyName.REMINDERS_MORE_EARNINGS_WAIT, ref reminders.moreEarningsWait);
        Sync(SaveKeyName.REMINDERS_BONUS2, ref reminders.CheapUpgradesFirst);
        Sync(SaveKeyName.REMINDERS_BONUS2_ACTIVE, ref reminders.CheapUpgradesActive);
        Sync(SaveKeyName.REMINDERS_BONUS2_SECONDS_WAIT, ref reminders.CheapUpgradesWaitingTime);
        Sync(SaveKeyName.REMINDERS_CHEAP_UPGRADES_WAIT, ref reminders.cheapUpgradesWait);
        Sync(SaveKeyName.REMINDERS_PROMO, ref reminders.PromoCrystalsFirst);
        Sync(SaveKeyName.REMINDERS_PROMO_ACTIVE, ref reminders.PromoCrystalsActive);
        Sync(SaveKeyName.REMINDERS_PROMO_SECONDS_WAIT, ref reminders.PromoCrystalsWaitingTime);
        Sync(SaveKeyName.REMINDERS_PROMO_LEFT, ref reminders.timePromoLeft);
        Sync(SaveKeyName.REMINDERS_PROMO_WAIT, ref reminders.promoWait);
    }

    /// <summary>
    /// Only the buildings that were bought take their saved state; the others keep the scene's
    /// values for BoughtBuilding.
    /// </summary>
    void SyncBuildings()
    {
        List<Obiekt_controll> buildings = Of<Obiekt_controll>(obiekts);
        // A new game has none bought, whatever the scene shows.
        bought = buildings.ConvertAll(o => saving && o.gameObject.activeSelf);
        Sync(SaveKeyName.BULDING_FIELD_IS_BOUGHT, ref bought);
        Each(SaveKeyName.BULDING_LVL, buildings, o => o.lvl, (o, v) => o.lvl = v, bought);
        Each(SaveKeyName.BULDING_MONEY_AMOUNT, buildings, o => o.moneyAmount, (o, v) => o.moneyAmount = v, bought);
        Each(SaveKeyName.BULDING_MONEY_TO_EARN, buildings, o => o.moneyToEarn, (o, v) => o.moneyToEarn = v, bought);
        Each(SaveKeyName.BULDING_MONEY_EARN_MULTIPLIER, buildings, o => o.moneyEarnMutliplier, (o, v) => o.moneyEarnMutliplier = v, bought);
        Each(SaveKeyName.BULDING_MONEY_FOR_UPGRADE, buildings, o => o.moneyForUpgrade, (o, v) => o.moneyForUpgrade = v, bought);
        Each(SaveKeyName.BULDING_UPGRADE_MULTIPLIER, buildings, o => o.upgradeMultiplier, (o, v) => o.upgradeMultiplier = v, bought);
        Each(SaveKeyName.TIME_AFTER_MILESTONE, buildings, o => o.currentTimeAfterMilestone, (o, v) => o.currentTimeAfterMilestone = v, bought);
        Each(SaveKeyName.OBJECT_OLD_TIME, buildings, o => o.oldTime, (o, v) => o.oldTime = v, bought);
        Each(SaveKeyName.BULDING_CURRENT_TIME, buildings, o => o.currentTime, (o, v) => o.currentTime = v, bought);
        Each(SaveKeyName.BULDING_CURRENT_SEC, buildings, o => o.currentSecs, (o, v) => o.currentSecs = v, bought);
        Each(SaveKeyName.BULDING_FILL_AMOUNT, buildings, o => o.fillAmount, (o, v) => o.fillAmount = v, bought);
        Each(SaveKeyName.BULDING_BAR_AMOUNT, buildings, o => o.barAmount, (o, v) => o.barAmount = v, bought);
        Each(SaveKeyName.BULDING_ACTIVE, buildings, o => o.buildingActive, (o, v) => o.buildingActive = v, bought);
        Each(SaveKeyName.BULDING_MILESTONE, buildings, o => o.milestone, (o, v) => o.milestone = v, bought);
        Each(SaveKeyName.MILESTONE_UPGRADE_COUNT, buildings, o => o.milestoneUpgradesCount, (o, v) => o.milestoneUpgradesCount = v, bought);
        Each(SaveKeyName.MILESTONE_MULTIPLIER, buildings, o => o.milestoneMultiplier, (o, v) => o.milestoneMultiplier = v, bought);
        Each(SaveKeyName.MONEY_BEFORE_MILESTONE, buildings, o => o.moneyBeforeMilestone, (o, v) => o.moneyBeforeMilestone = v, bought);
        Each(SaveKeyName.UPGRADE_BEFORE_MILESTONE, buildings, o => o.upgradeBeforeMilestone, (o, v) => o.upgradeBeforeMilestone = v, bought);
    }

    /// <summary>
    /// A bought building is shown in place of its buy field, the others are hidden until bought.
    /// BoughtBuilding needs a building enabled once before (OnEnable finds its labels), so the
    /// scene holds them enabled: their income and prices are worked out again from the loaded
    /// values, or by OnEnable for one enabled here.
    /// </summary>
    void ApplyBuildings()
    {
        for (int i = 0; i < obiekts.Count; i++)
        {
            Obiekt_controll o = obiekts[i].GetComponent<Obiekt_controll>();
            bool isBought = i < bought.Count && bought[i];
            o.unlockObject.gameObject.SetActive(!isBought);
            GM.instance.budynki[o.obiektId].SetActive(isBought);
            if (isBought && obiekts[i].activeSelf)
            {
                o.UpdateMoneyInUse();
                o.UpdateMoneyForUpgradeInUse();
            }
            obiekts[i].SetActive(isBought);
            // Obiekt1's tap bonus grew by 1 at each upgrade from level 10, 20, ... 50.
            int tapPlus = Math.Min(5, (o.lvl - 1) / 10);
            if (isBought && o.name == "Obiekt1" && tapPlus > 0)
            {
                o.tapButtonFirstWorld.tapMoneyPlus += tapPlus;
            }
        }
    }

    /// <summary>
    /// Each land shows its tap spot when unlocked and its lock otherwise, as Odblokuj keeps them
    /// until the load is done.
    /// </summary>
    void ApplyLands()
    {
        foreach (Odblokuj land in tapUnlocks)
        {
            bool open;
            land.odblokowane = odblokowane.TryGetValue(land.gameObject.name, out open) && open;
            land.Tap.SetActive(land.odblokowane);
            land.gameObject.SetActive(!land.odblokowane);
            if (land.odblokowane)
            {
                land.shadow.SetActive(false);
                land.World.GetComponent<WorldControll>().tapButtonUnlocked = true;
            }
        }
    }

    void Sync<T>(string key, ref T value)
    {
        if (saving)
        {
            SaveGame.Save(key, value);
        }
        else if (fromSave)
        {
            value = SaveGame.Get(key, value);
        }
    }

    /// <summary>
    /// One list under the key for a field of each item, in the items' order. On load, only the
    /// items that `only` marks take their value (all when it is null).
    /// </summary>
    void Each<C, T>(string key, IList<C> items, Func<C, T> get, Action<C, T> set, List<bool> only = null)
    {
        if (saving)
        {
            List<T> values = new List<T>();
            foreach (C item in items)
            {
                values.Add(get(item));
            }
            SaveGame.Save(key, values);
        }
        else if (fromSave)
        {
            List<T> values = SaveGame.Get<List<T>>(key);
            for (int i = 0; values != null && i < values.Count && i < items.Count; i++)
            {
                if (only == null || (i < only.Count && only[i]))
                {
                    set(items[i], values[i]);
                }
            }
        }
    }

    static List<T> Of<T>(List<GameObject> objects) where T : Component
    {
        return objects.ConvertAll(o => o.GetComponent<T>());
    }
}
