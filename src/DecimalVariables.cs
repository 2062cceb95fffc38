/*
 * Holds fixed decimal tables, so values far beyond the long range stay exact. Three tables are
 * exposed as read-only collections. Eleven achievement tables of five levels each are reached only
 * through FindAchievement, by ids 0 to 10.
 */
using System.Collections.ObjectModel;
using UnityEngine.Serialization;
using ScottGarland;

public static class DecimalVariables
{
    /// <summary>
    /// Twenty entries, each about 23 times the previous (5, 115, 2645, 60835). Later ones are
    /// rounded: 207132556068245 * 23 = 4764048789569635, but the table holds 4764048789569640.
    /// Literals above ulong's maximum, about 1.8e19, need the M suffix; smaller ones convert
    /// implicitly.
    /// </summary>
    private static readonly decimal[] _buyObjectField = {  5, 115, 2645, 60835, 1399205, 32181715, 740179445,
        17024127235, 391554926405, 9005763307315, 207132556068245, 4764048789569640, 109573122160102000, 2520181809682340000,
        57964181622693800000M,
        1333176177321960000000M,
        30663052078405000000000M,
        705250197803315000000000M,
        16220754549476200000000000M,
        373077354637954000000000000M
    };

    /// <summary>
    /// Four entries, each a few hundred thousand times the previous. Only the last one exceeds
    /// ulong and carries M.
    /// </summary>
    private static readonly decimal[] _moneyUnlockVariable = {
        1500000, 420000000000, 120000000000000000,
        33000000000000000000000M
    };

    /// <summary>
    /// Twenty entries, each about 8.5 times the previous (5, 43, 361, 3071, 26100). The last, about
    /// 2.3e18, still fits in ulong without M.
    /// </summary>
    private static readonly decimal[] _moneyEarnVariable = {
        5, 43, 361, 3071,
        26100, 221853, 1885748, 16028854, 136245263,
        1158084731, 9843720217, 83671621845, 711208785681, 6045274678287,
        51384834765442, 436771095506259, 3712554311803200, 31556711650327200, 268232049027781000, 2279972416736140000,
    };

    private static readonly decimal[] _tapCountAchievementLevels = {
        100, 5000, 25000, 80000,
        150000
    };

    private static readonly decimal[] _tapMoneyAchievementLevels = {
        5000, 500000, 500000000, 500000000000,
        50000000000000000
    };

    private static readonly decimal[] _moneyPerSecAchievementLevels = {
        1000, 100000, 100000000, 100000000000,
        100000000000000000
    };

    private static readonly decimal[] _upgradeCountAchievementLevels = {
        100, 500, 1000, 5000,
        10000
    };

    private static readonly decimal[] _prestigeCountAchievementLevels = {
        1, 5, 20, 50,
        100
    };

    /// <summary>
    /// The fourth level, 1e19, still fits in ulong; only 1e23 needs M.
    /// </summary>
    private static readonly decimal[] _allMoneyAchievementLevels = {
        1000000, 10000000000, 100000000000000, 10000000000000000000,
        100000000000000000000000M
    };

    private static readonly decimal[] _cardCountAchievementLevels = {
        5, 15, 50, 100,
        150
    };

    private static readonly decimal[] _achievementsCountAchievementLevels = {
        10, 20, 30, 40,
        50
    };

    private static readonly decimal[] _prestigePointsCountAchievementLevels = {
        200, 5000, 100000, 2000000,
        50000000
    };

    private static readonly decimal[] _cratesCountAchievementLevels = {
        3, 15, 50, 200,
        500
    };

    private static readonly decimal[] _crystalsCountAchievementLevels = {
        100, 500, 2000, 10000,
        50000
    };


    /// <summary>
    /// ReadOnlyCollection wraps the private array without copying it, so callers can read it but
    /// cannot write through it.
    /// </summary>
    public static readonly ReadOnlyCollection<decimal> buyObjectField = new ReadOnlyCollection<decimal>(_buyObjectField);
    public static readonly ReadOnlyCollection<decimal> moneyUnlockVariable =
        new ReadOnlyCollection<decimal>(_moneyUnlockVariable);

    public static readonly ReadOnlyCollection<decimal> moneyEarnVariable = new ReadOnlyCollection<decimal>(_moneyEarnVariable);

    /// <summary>
    /// Ids 0 to 10 map to the eleven tables, and any other id returns null. The private array
    /// itself is returned, so writing into the result changes the table for every later caller.
    /// </summary>
    public static decimal[] FindAchievement(int id)
    {
        decimal[] achievement = null;

        switch (id)
        {
            case 0:
                achievement = _tapCountAchievementLevels;
                break;
            case 1:
                achievement = _tapMoneyAchievementLevels;
                break;
            case 2:
                achievement = _moneyPerSecAchievementLevels;
                break;
            case 3:
                achievement = _upgradeCountAchievementLevels;
                break;
            case 4:
                achievement = _prestigeCountAchievementLevels;
                break;
            case 5:
                achievement = _allMoneyAchievementLevels;
                break;
            case 6:
                achievement = _cardCountAchievementLevels;
                break;
            case 7:
                achievement = _achievementsCountAchievementLevels;
                break;
            case 8:
                achievement = _prestigePointsCountAchievementLevels;
                break;
            case 9:
                achievement = _cratesCountAchievementLevels;
                break;
            case 10:
                achievement = _crystalsCountAchievementLevels;
                break;
        }

        return achievement;
    }
}
