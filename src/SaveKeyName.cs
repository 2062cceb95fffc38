/// <summary>
/// A static class of string constants naming the entries the game's saved state is kept under,
/// grouped by the comments into the parts of the game that own them. It holds no state and does no
/// work; every value is a fixed literal. Each value here is distinct, which matters because two
/// constants with the same string would address one stored entry. What is stored is the value, not
/// the constant name, so a name can be changed freely but a value cannot without losing data saved
/// under the old string.
/// </summary>
public static class SaveKeyName
{
    public const string SAVED_AT = "savedAt";

    public const string TIME_PLAYED = "timePlayed";
    /// <summary>
    /// Crate timing is split over three keys for hour, minute and seconds plus a log key, so
    /// rebuilding one time means reading all three parts.
    /// </summary>
    public const string CRATE_HOUR = "crateHour";
    public const string CRATE_MINUTE = "crateMinute";
    public const string CRATE_SECONDS = "crateSeconds";
    public const string CRATE_TIMELOG = "crateTimeLog";
    public const string DAILY_LOG = "dailyLog";

    //GameManager
    public const string GM_MAXMONEY_PER_SEC = "maxMoneyPerSec";
    /// <summary>
    /// The GM_ prefix appears only in constant names; values such as "allCrystals" carry none,
    /// except GM_CRATES_COUNT, whose value "gmCratesCount" keeps it apart from CRATES_COUNT's
    /// "cratesCount".
    /// </summary>
    public const string GM_ALL_CRYSTALS = "allCrystals";
    public const string GM_CARD_COUNT = "cardCount";
    public const string GM_CRYSTALS_COUNT = "crystalsCount";
    public const string GM_CRATES_COUNT = "gmCratesCount";
    public const string GM_ACHIEVEMENTS_COUNT = "achievementsCount";
    public const string GM_ACTIVE_REWARD = "activeReward";
    public const string GM_PRESTIGE = "prestige";
    public const string GM_SWIPEABLE = "swipeable";
    public const string GM_MONEY_EARNED = "moneyEarned";
    /// <summary>
    /// GM_LAST_MONEY_PER_SEC ("lastMoneyPerSec"), GM_MAXMONEY_PER_SEC ("maxMoneyPerSec") and
    /// MONEY_PER_SEC further down ("moneyPerSec") are three separate entries, not aliases.
    /// </summary>
    public const string GM_LAST_MONEY_PER_SEC = "lastMoneyPerSec";
    public const string GM_ONLINE_BUILDING_INCOME = "lastOnlineBuildingIncome";
    public const string GM_LAST_ONLINE_DATE_TIME = "lastOnlineDateTime";
    /// <summary>
    /// Tap unlocks have one key each for worlds 2 through 5; there is no such key for world 1.
    /// </summary>
    public const string GM_WORLD2_TAP_UNLOCKED = "world2TapUnlocked";
    public const string GM_WORLD3_TAP_UNLOCKED = "world3TapUnlocked";
    public const string GM_WORLD4_TAP_UNLOCKED = "world4TapUnlocked";
    public const string GM_WORLD5_TAP_UNLOCKED = "world5TapUnlocked";

    //CardsManager
    public const string ID_CARDS_RECEIVED = "idCardsRecived";
    /// <summary>
    /// Card slots are numbered 1 to 3, one key each. ID_CARDS_RECEIVED above is stored as
    /// "idCardsRecived", spelled differently from its name; the value is what existing saves use.
    /// </summary>
    public const string CARDS_IN_SLOT1 = "cardInSlot1";
    public const string CARDS_IN_SLOT2 = "cardInSlot2";
    public const string CARDS_IN_SLOT3 = "cardInSlot3";
    public const string CRYSTAL_CHANCE = "crystalChance";

    //PrestigeManager
    public const string OLD_MONEY_PRESTIGE = "oldMoneyPrestige";
    public const string ADDED_PRESTIGE = "addedPrestige";
    
    //IngameTime
    public const string INGAME_SECONDS = "ingameSeconds";

    //AchievementManager
    public const string ACHIEVEMENT_LEVELS = "achievementLevels";
    public const string ACHIEVEMENT_LAST_LEVEL = "achievementLastLevel";
    public const string ACHIEVEMENT_UNLOCKED = "achievementUnlocked";

    //bonuses manager
    public const string BONUSES_USED = "bonusesUsed";

    //crates manager
    public const string CRATES_COUNT = "cratesCount";

    //piniat
    public const string PINIAT_COUNT = "piniatCount";
    public const string PINIAT_PRESTIGE = "piniatPrestige";
    public const string PINIAT_PREMANENT = "piniatPremanent";
    public const string PINIAT_PREMANENT_BOUGHT = "piniatPremanentBought";
    public const string PINIAT_PRESTIGE_BOUGHT = "piniatPrestigeBought";

    //prestigeUseCount
    public const string PRESTIGE_USE_COUNT = "prestigeUseCount";
    public const string PRESTIGE_PRICE = "prestigePrice";

    //stats
    public const string TAP_UNLOCKS_LIST = "tapUnlocksList";
    public const string TAP_COUNT = "tapCount";
    public const string TAP_MONEY = "tapMoney";
    public const string UPGRADES_COUNT = "upgradesCount";
    public const string PRESTIGE_COUNT = "prestigeCount";
    public const string LAST_PRESTIGE = "lastPrestige";

    public const string OBJECT_STATE = "objectState";
    public const string UNLOCKED = "unlocked";

    public const string ALL_MONEY = "allMoney";
    public const string MONEY_PER_SEC = "moneyPerSec";

    /// <summary>
    /// The BULDING_ spelling is carried into the values as well ("buldingLvl" and so on), so a
    /// search for "building" misses them; only BUILDING_MONEY_IN_USE under settings uses
    /// "buildingMoneyInUse".
    /// </summary>
    public const string BULDING_MILESTONE = "buldingMilestone";
    public const string BULDING_MONEY_AMOUNT = "buldingMoneyAmount";
    public const string BULDING_MONEY_UPGRADE = "buldingMoneyUpgrade";
    public const string BULDING_MONEY_FOR_UPGRADE = "buldingMoneyForUpgrade";
    public const string BULDING_MONEY_TO_EARN = "buldingMoneyToEarn";
    public const string BULDING_MONEY_TO_UPGRADE = "buldingMoneyToUpgrade";
    public const string BULDING_LVL = "buldingLvl";
    public const string BULDING_TIME = "buldingTime";
    public const string BULDING_BAR_AMOUNT = "buldingBarAmount";
    public const string BULDING_FILL_LVL = "buldingFillLvl";
    public const string BULDING_FILL_AMOUNT = "buldingFillAmount";
    public const string BULDING_CURRENT_TIME = "buldingCurrentTime";
    public const string BULDING_CURRENT_SEC = "buldingCurrentSec";
    public const string BULDING_ACTIVE = "buldingActive";
    /// <summary>
    /// PURCHASE_TOKENS is stored as "purchasedTokens", with a d its name lacks.
    /// </summary>
    public const string PURCHASE_TOKENS = "purchasedTokens";
    public const string BULDING_FIELD_IS_BOUGHT = "buldingFieldIsBought";
    public const string MILESTONE_UPGRADE_COUNT = "milestoneUpgradeCount";
    public const string MONEY_BEFORE_MILESTONE = "moneyBeforeMilestone";
    /// <summary>
    /// BONUS_AD_NOT_AVAILABLE ("bonusAdNotAvailabe") and AD_BONUS_NOT_AVAILABLE below
    /// ("adBonusNotAvailable") have different values, so they are two entries and writing one
    /// leaves the other unchanged.
    /// </summary>
    public const string BONUS_AD_TIME_LEFT = "bonusAdTimeLeft";
    public const string BONUS_AD_NOT_AVAILABLE = "bonusAdNotAvailabe";
    public const string BULDING_UPGRADE_MULTIPLIER = "buldingUpgradeMultiplier";
    public const string BULDING_MONEY_EARN_MULTIPLIER = "buldingMoneyEarnMultiplier";

    public const string LAST_LOGIN_DATE = "lastLoginDate";


    //TUTORIAL MANAGER
    public const string TUTORIAL_ACTIVE = "tutorialActive";
    public const string OTHER_TUTORIALS_ACTIVE = "otherTutorialActive";
    public const string TUTORIAL_ID = "tutorialID";
    public const string TUTORIAL_DONE = "tutorialDone";
    public const string TUTORIAL_COUNT = "tutorialCount";
    public const string TUTORIAL_UPGRADE = "tutorialUpgrade";
    /// <summary>
    /// TUTORIAL_SWIPE and TUTORIAL_SWIPE2 share names with constants in EventName but hold
    /// different strings ("tutorialSwipe" against "showTutorialSwipe"), so the class prefix decides
    /// which is meant.
    /// </summary>
    public const string TUTORIAL_SWIPE = "tutorialSwipe";
    public const string TUTORIAL_SWIPE2 = "tutorialSwipe2";
    public const string TUTORIAL_SWIPE_STOP = "tutorialSwipeStop";
    public const string TUTORIAL_PINIAT = "tutorialPiniat";
    public const string TUTORIAL_PINIAT_BUY = "tutorialPiniatBuy";
    public const string TUTORIAL_PRESTIGE = "tutorialPrestige";
    public const string TUTORIAL_PRESTIGE_DONE = "tutorialPrestigeDone";

    public const string MILESTONE_MULTIPLIER = "milestoneMultiplier";
    public const string TIME_MONEY_MULTIPLIER = "timeMoneyMultiplier";
    public const string TIME_AFTER_MILESTONE = "timeAfterMilestone";
    public const string UPGRADE_BEFORE_MILESTONE = "upgradeBeforeMilestone";
    public const string AD_BONUS_NOT_AVAILABLE = "adBonusNotAvailable";

    //SETTINGS
    public const string BUILDING_MONEY_IN_USE = "buildingMoneyInUse";
    public const string SOUND_VOLUME = "soundVolume";
    public const string MUSIC_VOLUME = "musicVolume";

    //PRESTIGE
    public const string FIRST_PRESTIGE = "firstPrestige";
    public const string MONEY_USED_FOR_PRESTIGE = "moneyUsedForPrestige";
    public const string MONEY_WHILE_PRESTIGE = "moneyWhilePrestige";
    public const string PRESTIGE_WITH_CRYSTALS = "prestigeWithCrystals";
    public const string PRESTIGE_MAX_PRESTIGE = "prestigeMaxPrestige";
    public const string PRESTIGE_POINTS_EARNED = "prestigePointsEarned";


    //NOTIFICATIONS
    public const string NOTIFICATIONS_STOP = "notificationsStop";


    public const string OBJECT_OLD_TIME = "objectOldTime";

    /// <summary>
    /// RESETED_GAME_PROGRESS, RESET_GAME_PROGRESS and RESET_GAME_PROGRESS_FINAL are three distinct
    /// keys; nothing here ties them together.
    /// </summary>
    public const string RESETED_GAME_PROGRESS = "resetedGameProgress";

    public const string RESET_GAME_PROGRESS = "resetGameProgress";
    public const string RESET_GAME_PROGRESS_FINAL = "resetGameProgressFinal";

    public const string ACHIEVEMENT_TAKEN = "achievementTaken";

    public const string PINIAT_AVAILABLE_MONEY = "piniatAvailableMoney";
    public const string PINIAT_LAST_TIME_OFFLINE = "piniatLastTimeOffline";


    //REMINDERS SYSTEM
    public const string APK_RATED = "apkRated";
    /// <summary>
    /// Each bonus reminder has a base key, an _ACTIVE key and a wait key; the wait constants end in
    /// _SECONDS_WAIT but their values end in "Seconds", as in "remindersBonus1Seconds".
    /// </summary>
    public const string REMINDERS_BONUS1 = "remindersBonus1";
    public const string REMINDERS_BONUS1_ACTIVE = "remindersBonus1Active";
    public const string REMINDERS_BONUS1_SECONDS_WAIT = "remindersBonus1Seconds";
    public const string REMINDERS_BONUS2 = "remindersBonus2";
    public const string REMINDERS_BONUS2_ACTIVE = "remindersBonus2Active";
    public const string REMINDERS_BONUS2_SECONDS_WAIT = "remindersBonus2Seconds";
    public const string REMINDERS_PROMO = "remindersPromo";
    public const string REMINDERS_PROMO_ACTIVE = "remindersPromoActive";
    public const string REMINDERS_PROMO_SECONDS_WAIT = "remindersPromoSeconds";
    /// <summary>
    /// The promo reminder has two more keys than the bonus ones, LEFT and WAIT, alongside its own
    /// seconds key.
    /// </summary>
    public const string REMINDERS_PROMO_LEFT = "remindersPromoLeft";
    public const string REMINDERS_PROMO_WAIT = "remindersPromoWait";
    public const string REMINDERS_MORE_EARNINGS_WAIT = "remindersMoreEarningsWait";
    public const string REMINDERS_CHEAP_UPGRADES_WAIT = "remindersCheapUpgradesWait";
    public const string REMINDERS_TIME_COUNT = "remindersTimeCount";
    public const string REMINDERS_LAST_TIME = "remindersLastTime";


    //PET
    public const string PET_LEVEL = "petLevel";
    public const string PET_BONUS = "petBonus";
    public const string PET_BONUS_CURRENT_PRICE = "petBonusCurrentPrice";
    public const string PET_CURRENT_TAPS = "petCurrentTaps";
    public const string PET_TAPS_FOR_LEVEL = "petTapsForLevel";
    public const string PET_LEVEL_MULTIPLIER = "petLevelMultiplier";
    public const string PET_BONUS_PRICES = "petBonusPrices";
    /// <summary>
    /// PET_TREATS_COUNT is stored as "petTreatCounts", with the plural on the other word.
    /// </summary>
    public const string PET_TREATS_COUNT = "petTreatCounts";
    public const string PET_ACTIVE_PET = "petActivePet";
    public const string PET_UNLOCKED_PETS = "petUnlockedPets";
    public const string PET_FIRST_TIME = "petFirstTime";
    public const string PET_READY = "petReady";
	
	//Analytics
    public const string ANALYTICS_UNLOCK_FIRST_LAND = "unlockFirstLand";
    /// <summary>
    /// ANALYTICS_UNLOCK_FIRST_LAND drops its prefix in the value "unlockFirstLand"; the other keys
    /// under this heading are named like those elsewhere.
    /// </summary>
    public const string CRATES_COUNT_CRATE = "cratesCountCrate";
    public const string CRATES_OPENED_CRATE = "cratesOpenedCrate";
    public const string CRATES_FREE_CRATE = "cratesFreeCrate";
    public const string PINIAT_TEMPORARY_ALL = "piniatTemporaryAll";
    public const string CARDS_PANEL_FIRST_OPEN = "cardsPanelFirstOpen";

    public const string FIRST_TAP_SIGN = "firstTapSign";

    /// <summary>
    /// OBJECT_NUMBER_OF_HOLDS is stored as "numberOfHolds" without the object prefix that
    /// OBJECT_HOLDS_DONE keeps in "objectHoldsDone".
    /// </summary>
    public const string OBJECT_NUMBER_OF_HOLDS = "numberOfHolds";
    public const string OBJECT_HOLDS_DONE = "objectHoldsDone";

    public const string ACHIEVEMENTS_SHOWED = "achievementsShowed";
    public const string ACHIEVEMENT_CHECKED = "achievementChecked";
}
