/*
 * Checks prestige end to end through GameDriver: the points shown for a given zarobionaKasa, the
 * threshold for a prestige, the reset it makes, the crystal-paid variant, and upgrades bought with
 * points. Tests skip the tutorials, which lock the prestige button, and set zarobionaKasa directly
 * from GetTotalMoneyNeededForNPoints so the thresholds are hit exactly. Shown points are read with
 * the "$" prefix removed. Each test ends by asserting no prestige or save errors were logged.
 */
using ScottGarland;
using UnityEngine;
using Xunit;

public class PrestigeTests
{
    /// <summary>
    /// A fresh seed per test instance keeps random draws the same on each run.
    /// </summary>
    public PrestigeTests() { Random.InitState(4); }

    /// <summary>
    /// Prefix of the prestige window's UI paths.
    /// </summary>
    private const string Window = "UI/Prestige/Window/";

    private static void NoPrestigeErrors()
    {
        Assert.DoesNotContain(Engine.Errors, e => e.Contains("Prestiz") || e.Contains("SaveLoad"));
    }

    /// <summary>
    /// A new game past the tutorials, which lock the prestige button while they run: the game's own debug
    /// button ends the first-run one, and the later ones (started by money thresholds) are marked played.
    /// </summary>
    private static GameDriver NewGameAfterTutorial()
    {
        GameDriver game = GameDriver.NewGame();
        game.Do("click UI/Cheats/TutorialOff");
        TutorialScript.instance.otherTutorials = false;
        return game;
    }

    private static void BuyTheFirstBuilding(GameDriver game)
    {
        // Taps stop once AllMoney reaches 5, or after 40 taps.
        for (int i = 0; i < 40 && GM.instance.AllMoney < 5; i++)
        {
            game.Do("tap World 1/TapHolder/Tap1");
        }
        game.Do("click World 1/Buy1");
        game.Do("wait 2");
    }

    private static BigInteger MoneyFor(int points)
    {
        // Gives the exact zarobionaKasa value at which a total of N points is reached, so tests
        // can sit on or just below a threshold.
        return PrestizController.instance.GetTotalMoneyNeededForNPoints(points);
    }

    /// <summary>A count of points as shown (BigNumbers puts its default "$" before it).</summary>
    private static string Points(GameDriver game, string path)
    {
        // A null text stays null through the null-conditional calls, so tests can assert that an
        // element shows nothing.
        return game.Text(path)?.Trim().TrimStart('$');
    }

    private static void OpenAndPrestige(GameDriver game, string button)
    {
        game.Do("click UI/PrestigeButton");
        game.Do("click " + Window + "Get/Prestige");
        // The confirmation dialog's button picks the kind of prestige; the wait gives the game
        // time to reset and reload.
        game.Do("click UI/Prestige/Uwaga/" + button);
        game.Do("wait 3");
    }

    [Fact]
    public void TheWindowShowsThePointsFromLifetimeEarningsAndOffersAPrestigeOnlyFromTenPoints()
    {
        using (GameDriver game = NewGameAfterTutorial())
        {
            // One below the ten-point amount, the window shows 1 point and 99% progress and offers
            // no prestige.
            GM.instance.zarobionaKasa = MoneyFor(10) - 1; // stands in for a long play
            game.Do("click UI/PrestigeButton");
            Assert.Equal("1", Points(game, Window + "Points"));
            Assert.Equal("99%", game.Text(Window + "Progress/Percent"));
            Assert.Null(game.Text(Window + "Get/Prestige/Text"));
            game.Do("click " + Window + "Close");
            // The window is closed and time passes before it is reopened with the new value.
            game.Do("wait 1");

            GM.instance.zarobionaKasa = MoneyFor(12);
            game.Do("click UI/PrestigeButton");
            // At the twelve-point amount the window offers 12 points, hides the progress percent,
            // and the confirmation repeats the 12.
            Assert.Equal("12", Points(game, Window + "Get/Receive"));
            Assert.Null(game.Text(Window + "Progress/Percent"));
            game.Do("click " + Window + "Get/Prestige");
            Assert.Equal("12", Points(game, "UI/Prestige/Uwaga/Receive"));
            NoPrestigeErrors();
        }
    }

    [Fact]
    public void PrestigeResetsTheRunKeepsPointsCrystalsAndLifetimeMoneyAndReloads()
    {
        using (GameDriver game = NewGameAfterTutorial())
        {
            BuyTheFirstBuilding(game);
            GM.instance.AddMoney(new BigInteger(1500000)); // stands in for a long play
            game.Do("wait 1.5");
            game.Do("click World 2/Unlock2");
            GM.instance.zarobionaKasa = MoneyFor(10);
            int crystals = GM.instance.AllCrystals;
            SaveLoad before = SaveLoad.instance;
            OpenAndPrestige(game, "Confirm");

            // A new SaveLoad instance shows the game was reloaded after the prestige.
            Assert.NotSame(before, SaveLoad.instance);
            Assert.True(SaveLoad.instance.loaded);
            Assert.Equal("$0", game.Text("UI/Top/Money").Trim());
            Assert.NotNull(game.Text("World 1/Buy1/Price"));
            Assert.False(Engine.Find("World 2/TapHolder/Tap2").activeSelf);
            Assert.True(Engine.Find("World 2/Unlock2").activeSelf);
            Assert.Equal(new BigInteger(11), GM.instance.posiadanePrestize);
            // zarobionaKasa is kept, not reset, so it stays at least at the ten-point amount.
            Assert.True(GM.instance.zarobionaKasa >= MoneyFor(10));
            Assert.Equal(crystals, GM.instance.AllCrystals);
            game.Do("click UI/PrestigeButton");
            Assert.Equal("11", Points(game, Window + "Points"));
            Assert.NotNull(game.Text(Window + "Progress/Percent"));
            game.Do("click " + Window + "Close");

            // The run goes on from nothing, and income is not scaled away by the prestige factor.
            BuyTheFirstBuilding(game);
            // After the reset the first building again yields 5, so income is not scaled away by
            // the points held.
            Assert.Equal(new BigInteger(5), GM.instance.buildings[0].CurrentMoneyAmount);
            Assert.Equal("$5", game.Text("World 1/Obiekt1/Income").Trim());
            NoPrestigeErrors();
        }
    }

    [Fact]
    public void AfterTheFirstPrestigeOneMorePointIsEnoughAndCrystalPrestigeTakes100CrystalsAndKeepsTheRun()
    {
        using (GameDriver game = NewGameAfterTutorial())
        {
            BuyTheFirstBuilding(game);
            GM.instance.zarobionaKasa = MoneyFor(10);
            OpenAndPrestige(game, "Confirm");

            // After a first prestige, one point more than before is offered only at the
            // eleven-point amount, not one below it.
            GM.instance.zarobionaKasa = MoneyFor(11) - 1;
            game.Do("click UI/PrestigeButton");
            Assert.Null(game.Text(Window + "Get/Prestige/Text"));
            game.Do("click " + Window + "Close");
            game.Do("wait 1");
            GM.instance.zarobionaKasa = MoneyFor(11);
            game.Do("click UI/PrestigeButton");
            Assert.Equal("1", Points(game, Window + "Get/Receive"));
            game.Do("click " + Window + "Get/Prestige");
            // With 99 crystals, the crystal prestige (PrestizAD) must refuse the click; the dialog
            // is cancelled and reopened first so it reflects the new count.
            GM.instance.SubtractCrystals(GM.instance.AllCrystals - 99);
            game.Do("click UI/Prestige/Uwaga/Cancel");
            game.Do("click " + Window + "Get/Prestige");
            Assert.Contains("not interactable", game.Do("click UI/Prestige/Uwaga/PrestizAD"));
            game.Do("click UI/Prestige/Uwaga/Cancel");
            game.Do("click " + Window + "Close");
            game.Do("wait 1");

            GM.instance.AddMoney(new BigInteger(1500000)); // stands in for a long play: world 2 gives 100 crystals
            game.Do("wait 1.5");
            game.Do("click World 2/Unlock2");
            GM.instance.zarobionaKasa = MoneyFor(12);
            int crystals = GM.instance.AllCrystals;
            BigInteger money = GM.instance.AllMoney;
            OpenAndPrestige(game, "PrestizAD");
            // PrestizAD costs 100 crystals, raises the points, keeps the money and keeps world 2
            // unlocked.
            Assert.Equal(crystals - 100, GM.instance.AllCrystals);
            Assert.Equal(new BigInteger(13), GM.instance.posiadanePrestize);
            Assert.True(GM.instance.AllMoney >= money);
            Assert.True(Engine.Find("World 2/TapHolder/Tap2").activeSelf);
            NoPrestigeErrors();
        }
    }

    [Fact]
    public void AnUpgradeBoughtWithPointsRaisesBuildingIncomeAndSurvivesARestart()
    {
        using (GameDriver game = NewGameAfterTutorial())
        {
            BuyTheFirstBuilding(game);
            Assert.Equal("$5", game.Text("World 1/Obiekt1/Income").Trim());
            game.Do("click UI/PrestigeButton");
            game.Do("wait 1");
            // A world's upgrade waits for that world.
            Assert.Equal("Unlock world 2", game.Text(Window + "Upgrades/Upgrade12/Locked"));
            Assert.Null(game.Text(Window + "Upgrades/Upgrade12/Buy/Price"));
            game.Do("click " + Window + "Upgrades/Upgrade10/Buy");
            game.Do("wait 1");
            Assert.Equal(new BigInteger(0), GM.instance.posiadanePrestize);
            Assert.Equal("0", Points(game, Window + "Points"));
            // Upgrade10 gives 75%, and its next price is 2: the first building's $5 becomes 5 ×
            // 1.75 = 8.75, shown as $9.
            Assert.Equal("75%", game.Text(Window + "Upgrades/Upgrade10/Bonus"));
            Assert.Equal("2", game.Text(Window + "Upgrades/Upgrade10/Buy/Price").Trim());
            Assert.Equal("$9", game.Text("World 1/Obiekt1/Income").Trim());
            Assert.Contains("not interactable", game.Do("click " + Window + "Upgrades/Upgrade10/Buy"));

            // moneyAmountPrestiz is static and outlives the restart in this process, so it is
            // zeroed to prove the restart applies the loaded upgrade again, back to 1.75.
            Obiekt_controll.moneyAmountPrestiz = 0; // as a new process starts, before the upgrades are applied
            using (GameDriver again = game.Restart())
            {
                Assert.Equal(new BigInteger(0), GM.instance.posiadanePrestize);
                Assert.Equal("75%", again.Text(Window + "Upgrades/Upgrade10/Bonus"));
                Assert.Equal(new BigInteger(2), PrestizController.instance.ilosc_uzyc_prestiz[10].price);
                Assert.Equal(1.75f, Obiekt_controll.moneyAmountPrestiz);
                Assert.Equal("$9", again.Text("World 1/Obiekt1/Income").Trim());
                NoPrestigeErrors();
            }
        }
    }

    [Fact]
    public void ATapUpgradeBoughtWithPointsStillPaysAfterAWorldIsUnlocked()
    {
        using (GameDriver game = NewGameAfterTutorial())
        {
            BuyTheFirstBuilding(game);
            GM.instance.AddMoney(new BigInteger(2000000)); // stands in for a long play
            game.Do("click World 1/Buy2");
            game.Do("wait 1.5");
            // The tap's income is read before and after buying Upgrade20 to show the upgrade
            // raised it.
            TapController tap = GM.instance.Tapowania[0].GetComponent<TapController>();
            BigInteger plain = tap.moneyTapAmount;
            game.Do("click UI/PrestigeButton");
            game.Do("click " + Window + "Upgrades/Upgrade20/Buy");
            game.Do("click " + Window + "Close");
            game.Do("wait 1.5");
            BigInteger paid = tap.moneyTapAmount;
            Assert.True(paid > plain);

            // An empty result means the unlock click went through without a refusal.
            Assert.Equal("", game.Do("click World 2/Unlock2"));
            game.Do("wait 1.5");
            // Unlocking world 2 must leave the upgraded tap income as it was.
            Assert.Equal(paid, tap.moneyTapAmount);
            NoPrestigeErrors();
        }
    }
}
