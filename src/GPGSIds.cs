/// <summary>
/// A static class of string constants, one per achievement or leaderboard, named with an
/// achievement_ or leaderboard_ prefix; it holds no logic, and its values are passed wherever an
/// achievement or leaderboard identifier is required.
/// </summary>
public static class GPGSIds
{
    /// <summary>
    /// Achievements and leaderboards are interleaved rather than grouped, so find entries by
    /// prefix, not position.
    /// </summary>
    public const string achievement_power_of_taps = "<ACHIEVEMENT_POWER_OF_TAPS_ID>";
    public const string achievement_chest_master = "<ACHIEVEMENT_CHEST_MASTER_ID>";
    public const string leaderboard_beta_ranking = "<LEADERBOARD_BETA_RANKING_ID>";
    public const string achievement_tictoc = "<ACHIEVEMENT_TICTOC_ID>";
    public const string achievement_card_collector = "<ACHIEVEMENT_CARD_COLLECTOR_ID>";
    public const string leaderboard_alfa = "<LEADERBOARD_ALFA_ID>";
    /// <summary>
    /// Several leaderboard names differ only by a suffix, such as leaderboard_prestige_official and
    /// leaderboard_prestige_official__new; each has its own value, and the double underscores are
    /// part of the names.
    /// </summary>
    public const string leaderboard_prestige_official__new = "<LEADERBOARD_PRESTIGE_OFFICIAL_NEW_ID>";
    public const string achievement_donut_land = "<ACHIEVEMENT_DONUT_LAND_ID>";
    public const string leaderboard_prestige_points_2__beta = "<LEADERBOARD_PRESTIGE_POINTS_2_BETA_ID>";
    public const string leaderboard_prestige_official = "<LEADERBOARD_PRESTIGE_OFFICIAL_ID>";
    public const string achievement_prestige = "<ACHIEVEMENT_PRESTIGE_ID>";
    public const string achievement_prestige_points = "<ACHIEVEMENT_PRESTIGE_POINTS_ID>";
    public const string achievement_ice_cream = "<ACHIEVEMENT_ICE_CREAM_ID>";
    public const string achievement_my_precious = "<ACHIEVEMENT_MY_PRECIOUS_ID>";
    public const string achievement_how_you_will_spend_it = "<ACHIEVEMENT_HOW_YOU_WILL_SPEND_IT_ID>";
    public const string achievement_upgrade_master = "<ACHIEVEMENT_UPGRADE_MASTER_ID>";
    public const string achievement_muffin = "<ACHIEVEMENT_MUFFIN_ID>";
    public const string achievement_marshmallow = "<ACHIEVEMENT_MARSHMALLOW_ID>";
    public const string achievement_unstoppable_finger = "<ACHIEVEMENT_UNSTOPPABLE_FINGER_ID>";
    public const string leaderboard_testy = "<LEADERBOARD_TESTY_ID>";
    public const string leaderboard_prestige_points__beta = "<LEADERBOARD_PRESTIGE_POINTS_BETA_ID>";
}
