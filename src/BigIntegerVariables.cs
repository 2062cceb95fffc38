/*
 * Holds fixed balance tables as static arrays of ScottGarland BigInteger values, plus one float
 * table, and hands them out in two ways. Four tables are published through ReadOnlyCollection
 * wrappers, which give callers indexed read access over the same backing arrays. The eleven
 * achievement tables are reached only by number through FindAchievement, and each holds five
 * thresholds in ascending order. All data is static, so every instance of the MonoBehaviour sees
 * the same values and nothing is loaded at runtime.
 */
using System.Collections.ObjectModel;
using ScottGarland;
using UnityEngine;

internal class BigIntegerVariables : MonoBehaviour
{
    /// <summary>
    /// Twenty values. The early ones grow by a factor of exactly 23 (5, 115, 2645, 60835), and
    /// later entries are rounded to a few significant digits. Values up to 2520181809682340000 fit
    /// in a long and use the integer constructor. From 57964181622693800000 on they exceed long's
    /// maximum of about 9.22e18, so they are written as strings.
    /// </summary>
    private static readonly BigInteger[] _buyObjectField =
    {
        new BigInteger(5),
        new BigInteger(115),
        new BigInteger(2645),
        new BigInteger(60835),
        new BigInteger(1399205),
        new BigInteger(32181715),
        new BigInteger(740179445),
        new BigInteger(17024127235),
        new BigInteger(391554926405),
        new BigInteger(9005763307315),
        new BigInteger(207132556068245),
        new BigInteger(4764048789569640),
        new BigInteger(109573122160102000),
        new BigInteger(2520181809682340000),
        new BigInteger("57964181622693800000"),
        new BigInteger("1333176177321960000000"),
        new BigInteger("30663052078405000000000"),
        new BigInteger("705250197803315000000000"),
        new BigInteger("16220754549476200000000000"),
        new BigInteger("373077354637954000000000000")
    };

    /// <summary>
    /// Only four values, against twenty in the neighbouring tables, so an index that is valid there
    /// can be out of range here.
    /// </summary>
    private static readonly BigInteger[] _moneyUnlockVariable =
    {
        new BigInteger(1500000),
        new BigInteger(375000000000),
        new BigInteger("250000000000000000"),
        new BigInteger("150000000000000000000000")
    };

    /// <summary>
    /// Twenty entries, like _buyObjectField and _upgradeBuildingMultiplier, all given as strings
    /// even where they would fit in a long.
    /// </summary>
    private static readonly BigInteger[] _moneyEarnVariable =
    {
        new BigInteger("5"),
        new BigInteger("66"),
        new BigInteger("858"),
        new BigInteger("10719"),
        new BigInteger("155452"),
        new BigInteger("2079137"),
        new BigInteger("27977480"),
        new BigInteger("367884271"),
        new BigInteger("4856072380"),
        new BigInteger("64100155412"),
        new BigInteger("846122051439"),
        new BigInteger("11168811078993"),
        new BigInteger("147428306242701"),
        new BigInteger("1946053642403660"),
        new BigInteger("25687908079728300"),
        new BigInteger("339080386652413000"),
        new BigInteger("4475861103811850000"),
        new BigInteger("59081366570316400000"),
        new BigInteger("779874038728177000000"),
        new BigInteger("10294337311211900000000")
    };

    /// <summary>
    /// Twenty float factors falling from 1.13 to 1.1015, mostly in steps of 0.0015. A float cannot
    /// hold most of these exactly, so 1.13f is the nearest representable value to 1.13.
    /// </summary>
    private static readonly float[] _upgradeBuildingMultiplier =
    {
        1.13f, 1.1285f, 1.1277f, 1.1255f, 1.124f, 1.1225f, 1.121f, 1.1195f, 1.118f, 1.1165f, 1.115f, 1.1135f, 1.112f, 1.1105f, 1.109f, 1.1075f, 1.106f, 1.1045f, 1.103f, 1.1015f
    };

    /// <summary>
    /// Each achievement table from here on has five thresholds in ascending order, the first being
    /// the lowest level. FindAchievement picks one of them by id.
    /// </summary>
    private static readonly BigInteger[] _tapCountAchievementLevels =
    {
        new BigInteger(20),
        new BigInteger(10000),
        new BigInteger(50000),
        new BigInteger(150000),
        new BigInteger(500000)
    };

    private static readonly BigInteger[] _tapMoneyAchievementLevels =
    {
        new BigInteger(100000000),
        new BigInteger(100000000000000),
        new BigInteger("100000000000000000000"),
        new BigInteger("100000000000000000000000000"),
        new BigInteger("100000000000000000000000000000000")
    };

    private static readonly BigInteger[] _moneyPerSecAchievementLevels =
    {
        new BigInteger(50000),
        new BigInteger(500000000),
        new BigInteger(500000000000000),
        new BigInteger("500000000000000000000"),
        new BigInteger("500000000000000000000000000")
    };

    private static readonly BigInteger[] _upgradeCountAchievementLevels =
    {
        new BigInteger(100),
        new BigInteger(500),
        new BigInteger(1000),
        new BigInteger(5000),
        new BigInteger(10000)
    };

    private static readonly BigInteger[] _prestigeCountAchievementLevels =
    {
        new BigInteger(1),
        new BigInteger(5),
        new BigInteger(20),
        new BigInteger(50),
        new BigInteger(100)
    };

    /// <summary>
    /// The top entry, 1e35, is far past long's range, which is why the larger entries are strings.
    /// </summary>
    private static readonly BigInteger[] _allMoneyAchievementLevels =
    {
        new BigInteger(1000000000),
        new BigInteger(10000000000000000),
        new BigInteger("10000000000000000000000"),
        new BigInteger("10000000000000000000000000000"),
        new BigInteger("100000000000000000000000000000000000")
    };

    private static readonly BigInteger[] _cardCountAchievementLevels =
    {
        new BigInteger(5),
        new BigInteger(15),
        new BigInteger(50),
        new BigInteger(100),
        new BigInteger(150)
    };

    private static readonly BigInteger[] _achievementsCountAchievementLevels =
    {
        new BigInteger(10),
        new BigInteger(20),
        new BigInteger(30),
        new BigInteger(40),
        new BigInteger(50)
    };

    /// <summary>
    /// The last entry, 190000000000, still fits in a long, so every entry here can use the integer
    /// constructor.
    /// </summary>
    private static readonly BigInteger[] _prestigePointsCountAchievementLevels =
    {
        new BigInteger(200),
        new BigInteger(100000),
        new BigInteger(50000000),
        new BigInteger(1000000000),
        new BigInteger(190000000000)
    };

    private static readonly BigInteger[] _cratesCountAchievementLevels =
    {
        new BigInteger(3),
        new BigInteger(15),
        new BigInteger(50),
        new BigInteger(200),
        new BigInteger(500)
    };

    private static readonly BigInteger[] _crystalsCountAchievementLevels =
    {
        new BigInteger(100),
        new BigInteger(500),
        new BigInteger(2000),
        new BigInteger(10000),
        new BigInteger(50000)
    };


    /// <summary>
    /// ReadOnlyCollection wraps the private array without copying it. Callers can index and
    /// enumerate it but cannot assign elements through it, and the private array stays the only
    /// store.
    /// </summary>
    public static readonly ReadOnlyCollection<BigInteger> buyObjectField =
        new ReadOnlyCollection<BigInteger>(_buyObjectField);

    public static readonly ReadOnlyCollection<BigInteger> moneyUnlockVariable =
        new ReadOnlyCollection<BigInteger>(_moneyUnlockVariable);

    public static readonly ReadOnlyCollection<BigInteger> moneyEarnVariable =
        new ReadOnlyCollection<BigInteger>(_moneyEarnVariable);

    public static readonly ReadOnlyCollection<float> upgradeBuildingMultiplier =
        new ReadOnlyCollection<float>(_upgradeBuildingMultiplier);

    /// <summary>
    /// Maps an id from 0 to 10 to one achievement table, in the order of the case labels. Any other
    /// id, negative or above 10, leaves achievementLevels null, so the method returns null and
    /// callers must check before indexing. The result is the private static array itself, not a
    /// copy, and every call with the same id returns that same instance.
    /// </summary>
    public static BigInteger[] FindAchievement(int id)
    {
        BigInteger[] achievementLevels = null;
        switch (id)
        {
            case 0:
                achievementLevels = _tapCountAchievementLevels;
                break;
            case 1:
                achievementLevels = _tapMoneyAchievementLevels;
                break;
            case 2:
                achievementLevels = _moneyPerSecAchievementLevels;
                break;
            case 3:
                achievementLevels = _upgradeCountAchievementLevels;
                break;
            case 4:
                achievementLevels = _prestigeCountAchievementLevels;
                break;
            case 5:
                achievementLevels = _allMoneyAchievementLevels;
                break;
            case 6:
                achievementLevels = _cardCountAchievementLevels;
                break;
            case 7:
                achievementLevels = _achievementsCountAchievementLevels;
                break;
            case 8:
                achievementLevels = _prestigePointsCountAchievementLevels;
                break;
            case 9:
                achievementLevels = _cratesCountAchievementLevels;
                break;
            case 10:
                achievementLevels = _crystalsCountAchievementLevels;
                break;
        }

        return achievementLevels;
    }
}
