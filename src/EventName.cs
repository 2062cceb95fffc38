/// <summary>
/// A static class of string constants naming events; it keeps no state and does no work, and a
/// sender and a receiver agree on an event only when they use the same value string.
/// </summary>
public static class EventName
{
    /// <summary>
    /// Showing and closing the waiting popups use two separate strings, and the close value covers
    /// all such popups, not one.
    /// </summary>
    public const string SHOW_WAITING_FOR_EVENT_POPUP = "showWaitingForEventPopup";
    public const string CLOSE_ALL_WAITING_FOR_EVENT_POPUPS = "closeAllWaitingForEventPopups";

    public const string ERROR_SHOWING_REWARD_BASED_VIDEO_AD = "errorShowingRewardBasedVideoAd";

    /// <summary>
    /// Tutorial values mostly follow "showTutorialN" with letter suffixes for later steps, but
    /// names and values do not always line up: TUTORIAL_TAP_STOP is "StopTutorial1" and
    /// TUTORIAL_CRATES_STOP is "brakeTutorial5Stop", so match on the value.
    /// </summary>
    public const string TUTORIAL_TAP = "showTutorial1";
    public const string TUTORIAL_BUY_BULDING = "showTutorial2";
    public const string TUTORIAL_BUY_BULDING_STOP = "showTutorial2b";
    public const string TUTORIAL_UPGRADE_BULDING = "showTutorial3";
    public const string TUTORIAL_UPGRADE_BULDING_STOP = "showTutorial3b";

    public const string TUTORIAL_ACHIEVEMENT = "showTutorial4";
    public const string TUTORIAL_ACHIEVEMENT_REWARD = "showTutorial4b";
    public const string TUTORIAL_ACHIEVEMENT_STOP = "showTutorial4c";

    public const string TUTORIAL_CRATES = "showTutorial5";
    public const string TUTORIAL_CRATES_TAKE = "showTutorial5c";
    public const string TUTORIAL_CRATES_OPEN = "showTutorial5d";
    public const string TUTORIAL_CRATES_STOP = "brakeTutorial5Stop";

    public const string TUTORIAL_UPGRADE_BRAKE = "brakeTutorialUpgrade";

    public const string TUTORIAL_TAP_STOP = "StopTutorial1";

    public const string TUTORIAL_HOLD_UPGRADE = "holdUpgradeTutorial";
    public const string TUTORIAL_HOLD_UPGRADE_STOP = "holdUpgradeTutorialStop";

    public const string TUTORIAL_CARDS = "showTutorial6";
    public const string TUTORIAL_CARDS_SELECT = "showTutorial6b";
    public const string TUTORIAL_CARDS_ADD = "showTutorial6c";
    public const string TUTORIAL_CARDS_STOP = "showTutorial6stop";

    public const string TUTORIAL_SWIPE = "showTutorialSwipe";
    public const string TUTORIAL_SWIPE2 = "showTutorialSwipe2";
    public const string TUTORIAL_SWIPE_BRAKE = "showTutorialSwipeBrake";

    public const string TUTORIAL_PINIAT = "showTutorialPiniat";
    public const string TUTORIAL_PINIAT_STOP = "showTutorialPiniatStop";

    public const string TUTORIAL_PRESTIGE = "showTutorialPrestige";

    public const string UPDATE_PRODUCTS_PRICES = "updateProductsPrices";
}
