// Tapping for money, buying, upgrading and the income of buildings, unlocking and switching worlds,
// the crystal balance. Each test starts a new game the program's way, with the first-run tutorial running.
using ScottGarland;
using UnityEngine;
using Xunit;

public class EconomyTests
{
    public EconomyTests() { UnityEngine.Random.InitState(3); }

    /// <summary>
    /// Building numbers are 1-based as in the scene paths, so Building(1) is buildings[0], the
    /// object the tests reach as World 1/Obiekt1.
    /// </summary>
    private static Obiekt_controll Building(int id) { return GM.instance.buildings[id - 1]; }

    /// <summary>The money less all that taps paid (the pet taps the spot too, every few seconds).</summary>
    private static BigInteger NotTapped() { return GM.instance.AllMoney - TapController.ileKasa; }

    /// <summary>
    /// Fails the test if any error the engine logged names one of the game's economy classes, while
    /// errors from other code pass. The leading space in " GM." keeps longer names that merely end
    /// in GM from matching.
    /// </summary>
    private static void NoErrorsOfMine()
    {
        Assert.DoesNotContain(Engine.Errors, e => e.Contains(" GM.") || e.Contains("KupPole") || e.Contains("Obiekt_controll")
            || e.Contains("TapController") || e.Contains("Odblokuj") || e.Contains("MoneyNormalTap") || e.Contains("MoneyPopUpScript")
            || e.Contains("WorldControll") || e.Contains("AnalyticsController"));
    }

    /// <summary>A new game once the connection check (a real ping on loopback) has kept the offline window away.</summary>
    private static GameDriver NewGame()
    {
        // GameDriver.NewGame has already clicked Start/Play and waited 3 s; the connection check
        // may still be holding blockRay.
        GameDriver game = GameDriver.NewGame();
        // Polls in 0.05 s steps, at most 300 times (15 s of game time), and leaves as soon as
        // blockRay clears.
        for (int i = 0; i < 300 && GM.instance.blockRay; i++)
        {
            game.Do("wait 0.05");
        }
        // A check that never finished fails here, and not later as a confusing "not interactable"
        // click.
        Assert.False(GM.instance.blockRay);
        return game;
    }

    /// <summary>Taps world 1 until the money reaches that much (no faster than the game takes taps: 15 a second).</summary>
    private static void TapUntil(GameDriver game, int money)
    {
        // At most 30 taps, 0.1 s apart (3 s of game time in all). It stops at the first check
        // where AllMoney has reached the target but never asserts that it got there; callers find
        // out through the click that follows.
        for (int i = 0; i < 30 && GM.instance.AllMoney < money; i++)
        {
            game.Do("tap World 1/TapHolder/Tap1");
            game.Do("wait 0.1");
        }
    }

    /// <summary>The tutorial's first step: taps for $5 and buys the first building.</summary>
    private static GameDriver WithFirstBuilding()
    {
        // Each test that uses this owns the returned game and disposes it.
        GameDriver game = NewGame();
        TapUntil(game, 5);
        // An empty reply from a click means it went through; a refused click answers with a "...
        // is not interactable" line instead.
        Assert.Equal("", game.Do("click World 1/Buy1"));
        return game;
    }

    [Fact]
    public void ATapPaysAndShowsItsAmountButNotWhileAWindowIsOpen()
    {
        // Disposing the driver quits the game unless a quit was already requested, then stops the
        // host.
        using (GameDriver game = NewGame())
        {
            // The pet is kept from tapping here, so that only the touches pay.
            PetController.instance.petTapTime = 1000f;
            // The wait lets the new pet delay take hold; $0 afterwards shows nothing has paid yet.
            game.Do("wait 0.5");
            Assert.Equal(new BigInteger(0), GM.instance.AllMoney);
            game.Do("tap World 1/TapHolder/Tap1");
            BigInteger paid = GM.instance.AllMoney;
            // $1 with no building yet, 25 times that on a critical.
            Assert.True(paid == 1 || paid == 25);
            // The tap's pop-up text carries the exact amount just paid, e.g. "+ $1".
            Assert.Contains("+ $" + paid, game.Do("show World 1/TapHolder/Tap1"));
            Assert.Equal("$" + paid, game.Text("UI/Top/Money").Trim());

            // With the pop-up window open, a tap must pay nothing, so AllMoney must still equal
            // paid.
            MonetyControll.Instance.PopUp();
            game.Do("wait 0.1");
            game.Do("tap World 1/TapHolder/Tap1");
            Assert.Equal(paid, GM.instance.AllMoney);
            // Once the window is hidden and a frame has passed, taps pay again.
            MonetyControll.Instance.Hide();
            game.Do("wait 0.1");
            game.Do("tap World 1/TapHolder/Tap1");
            Assert.True(GM.instance.AllMoney > paid);
            NoErrorsOfMine();
        }
    }

    [Fact]
    public void SomeTapsAreCriticalsCrystalsOrTreats()
    {
        using (GameDriver game = NewGame())
        {
            // taps[0] is world 1's tap controller.
            TapController tap = GM.instance.taps[0];
            int treats = PetController.instance.treatsCount;
            // What TapController.Update calls on each touch, with no frame between.
            for (int i = 0; i < 1000; i++)
            {
                // Calling Tap directly skips the 15-a-second limit, so 1000 taps happen at once.
                tap.Tap();
            }
            // A normal tap pays $1 and a critical $25, i.e. $24 more. For example, 40 criticals
            // give 1000 + 40 × 24 = 1960, and (1960 − 1000) / 24 = 40.
            BigInteger criticals = (GM.instance.AllMoney - 1000) / 24;
            Assert.True(criticals > 0);
            // The division must be exact, which proves no tap paid any amount other than $1 or
            // $25.
            Assert.Equal(GM.instance.AllMoney, 1000 + criticals * 24);
            Assert.Contains("+ $25", game.Do("show World 1/TapHolder/Tap1"));
            Assert.Contains(tap.krysztaly, k => k.activeSelf);
            // Shown crystals are not credited yet; AllCrystals is still 0 at this point.
            Assert.Equal(0, GM.instance.AllCrystals);
            // A crystal gives 1 + ileKrysztalTap = 2 two seconds after it shows; a treat goes to the pet.
            game.Do("wait 2.5");
            Assert.True(GM.instance.AllCrystals > 0 && GM.instance.AllCrystals % 2 == 0);
            Assert.Equal(GM.instance.AllCrystals.ToString(), game.Text("UI/Top/Crystals"));
            Assert.True(PetController.instance.treatsCount > treats);
            NoErrorsOfMine();
        }
    }

    [Fact]
    public void ABuildingIsBoughtForItsPriceOnlyWhenTheMoneyCoversIt()
    {
        using (GameDriver game = NewGame())
        {
            // A disabled button answers with a message ending in a line break, hence Trim.
            Assert.Equal("World 1/Buy1 is not interactable", game.Do("click World 1/Buy1").Trim());
            // Calling the handler directly with $0 must neither show the building nor take money.
            Engine.Find("World 1/Buy1").GetComponent<KupPole>().Kup();
            Assert.False(Building(1).gameObject.activeSelf);
            Assert.Equal(new BigInteger(0), GM.instance.AllMoney);

            TapUntil(game, 5);
            // NotTapped leaves out tap income, so the purchase alone accounts for the difference
            // of 5.
            BigInteger before = NotTapped();
            Assert.Equal("", game.Do("click World 1/Buy1"));
            Assert.Equal(before - 5, NotTapped());
            Assert.True(Building(1).gameObject.activeSelf);
            // The price label is hidden once bought, so Text returns null.
            Assert.Null(game.Text("World 1/Buy1/Price"));
            Assert.Equal("1 lvl", game.Text("World 1/Obiekt1/Level"));
            // The $5 taps cannot cover the second building, so its button stays disabled.
            Assert.Equal("World 1/Buy2 is not interactable", game.Do("click World 1/Buy2").Trim());
            NoErrorsOfMine();
        }
    }

    [Fact]
    public void BoughtBuildingsPayAtTheEndOfEachCycle()
    {
        using (GameDriver game = WithFirstBuilding())
        {
            // The first 2 s let the building's first cycle settle. Then 10 s of one-second cycles
            // at $5 each make $50.
            game.Do("wait 2");
            BigInteger money = NotTapped();
            game.Do("wait 10");
            Assert.Equal(money + 50, NotTapped());
            Assert.Equal(new BigInteger(5), GM.instance.moneyPerSec);
            Assert.Equal("$5", game.Text("World 1/Obiekt1/Income").Trim());
            Assert.Equal("1s", game.Text("World 1/Obiekt1/Time"));
            Assert.Equal("$5", game.Text("World 1/Obiekt1/MoneyPop/Text").Trim());

            // $2,000,000 is formatted as "$2.00M" in the top bar.
            GM.instance.AddMoney(new BigInteger(2000000));
            Assert.Equal("$2.00M", game.Text("UI/Top/Money"));
            game.Do("click World 1/Buy2");
            // 1.05 s into the new building's cycle its timer reads "2s".
            game.Do("wait 1.05");
            Assert.Equal("2s", game.Text("World 1/Obiekt2/Time"));
            Assert.Equal("$66", game.Text("World 1/Obiekt2/Income").Trim());
            game.Do("wait 1");
            // $66 a 3 s cycle is $22 a second, with Obiekt1's $5.
            Assert.Equal(new BigInteger(27), GM.instance.moneyPerSec);
            // calcTime formats seconds as minutes and seconds: 96 s is 1 minute 36 seconds,
            // "1:36".
            Assert.Equal("1:36", GM.instance.calcTime(96, 96));
            NoErrorsOfMine();
        }
    }

    [Fact]
    public void AnUpgradeRaisesTheLevelAndIncomeForItsCostAndEvery25thIsAMilestone()
    {
        using (GameDriver game = WithFirstBuilding())
        {
            Obiekt_controll b = Building(1);
            GM.instance.SubtractMoney(GM.instance.AllMoney); // what the taps paid past $5
            // The wait gives the upgrade button a frame to turn itself off with $0.
            game.Do("wait 0.05");
            Assert.Equal("World 1/Obiekt1/Upgrade is not interactable", game.Do("click World 1/Obiekt1/Upgrade").Trim());
            // The handler called directly with no money leaves the level at 1.
            b.Upgrade();
            Assert.Equal(1, b.lvl);
            // The wait lets income arrive and the label refresh to the next cost, $6.
            game.Do("wait 1.5");
            Assert.Equal("$6", game.Text("World 1/Obiekt1/Upgrade/Text").Trim());
            BigInteger money = NotTapped();
            Assert.Equal("", game.Do("click World 1/Obiekt1/Upgrade"));
            Assert.Equal(money - 6, NotTapped());
            Assert.Equal("2 lvl", game.Text("World 1/Obiekt1/Level"));
            // Level 2 doubles the income from $5 to $10, and the next upgrade costs $7.
            Assert.Equal("$10", game.Text("World 1/Obiekt1/Income").Trim());
            Assert.Equal("$7", game.Text("World 1/Obiekt1/Upgrade/Text").Trim());

            GM.instance.AddMoney(new BigInteger(1000000));
            game.Do("click World 1/Buy2");
            Obiekt_controll b2 = Building(2);
            // 23 upgrades take building 2 from level 1 to 24. At 24 the plain upgrade label hides
            // and the milestone button shows, priced with BigNumbers formatting.
            for (int i = 0; i < 23; i++)
            {
                Assert.Equal("", game.Do("click World 1/Obiekt2/Upgrade"));
            }
            Assert.Equal(24, b2.lvl);
            Assert.Null(game.Text("World 1/Obiekt2/Upgrade/Text"));
            BigInteger milestoneCost = b2.moneyForUpgradeInUse;
            Assert.Equal(GM.instance.BigNumbers(milestoneCost), game.Text("World 1/Obiekt2/UpgradeMilestone/Text"));
            // The button's handler with too little money (a button not refreshed yet) grants no milestone.
            BigInteger all = GM.instance.AllMoney;
            GM.instance.SubtractMoney(all);
            // With $0, the handler must neither raise the level nor charge anything.
            b2.Upgrade();
            Assert.Equal(24, b2.lvl);
            Assert.Equal(new BigInteger(0), GM.instance.AllMoney);
            GM.instance.AddMoney(all);
            money = NotTapped();
            // The milestone click charges exactly its shown cost and reaches level 25.
            game.Do("click World 1/Obiekt2/UpgradeMilestone");
            Assert.Equal(25, b2.lvl);
            Assert.Equal(money - milestoneCost, NotTapped());
            // The 3 s cycle is a quarter now (0.75 s, shown as 1s).
            game.Do("wait 1.1");
            Assert.Equal("1s", game.Text("World 1/Obiekt2/Time"));

            // Only a paid upgrade from level 10 raises the tap bonus; a tap with too little money does not.
            for (int i = 0; i < 8; i++) game.Do("click World 1/Obiekt1/Upgrade");
            Assert.Equal(10, b.lvl);
            BigInteger plus = b.tapButtonFirstWorld.tapMoneyPlus;
            GM.instance.SubtractMoney(GM.instance.AllMoney);
            // With $0, Upgrade must leave tapMoneyPlus where it was.
            b.Upgrade();
            Assert.Equal(plus, b.tapButtonFirstWorld.tapMoneyPlus);
            NoErrorsOfMine();
        }
    }

    [Fact]
    public void HoldingUpgradeRepeatsWhileTheMoneyLasts()
    {
        using (GameDriver game = WithFirstBuilding())
        {
            Obiekt_controll b = Building(1);
            // $100 covers some ten upgrades ($6, $7, ...): the hold stops there, short of what 3 s give.
            GM.instance.SubtractMoney(GM.instance.AllMoney);
            GM.instance.AddMoney(new BigInteger(100));
            game.Do("hold World 1/Obiekt1/Upgrade 3");
            // The range leaves room for income that arrives during the 3 s hold.
            Assert.InRange(b.lvl, 8, 12);
            Assert.Equal(b.lvl + " lvl", game.Text("World 1/Obiekt1/Level"));
            int level = b.lvl;
            GM.instance.AddMoney(new BigInteger(1000000));
            game.Do("hold World 1/Obiekt1/Upgrade 3");
            // With $1,000,000 the same 3 s hold repeats at least 20 times.
            Assert.True(b.lvl >= level + 20);
            // A press too short to repeat is one upgrade: the click as the finger lifts.
            game.Do("wait 1");
            level = b.lvl;
            game.Do("hold World 1/Obiekt1/Upgrade 0.2");
            Assert.Equal(level + 1, b.lvl);
            NoErrorsOfMine();
        }
    }

    [Fact]
    public void WorldsUnlockAtTheirThresholdsAndStayUnlocked()
    {
        // No using block here: Restart stops this host itself and returns the driver that is
        // disposed below.
        GameDriver first = NewGame();
        Assert.Equal("World 2/Unlock2 is not interactable", first.Do("click World 2/Unlock2").Trim());
        // The locked label puts the price on a second line.
        Assert.Equal("Unlock\n$1.50M", first.Text("World 2/Unlock2/Text"));
        // A locked world's tap spot stays inactive.
        Assert.False(Engine.Find("World 2/TapHolder/Tap2").activeSelf);
        // Enough for worlds 2 and 3, not 4.
        GM.instance.AddMoney(BigIntegerVariables.moneyUnlockVariable[1]);
        // The wait lets the unlock buttons refresh; the label then drops its price.
        first.Do("wait 1");
        Assert.Equal("Unlock", first.Text("World 2/Unlock2/Text"));
        Assert.Equal("", first.Do("click World 2/Unlock2"));
        Assert.Equal("", first.Do("click World 3/Unlock3"));
        Assert.Equal("World 4/Unlock4 is not interactable", first.Do("click World 4/Unlock4").Trim());
        Assert.True(Engine.Find("World 2/TapHolder/Tap2").activeSelf);
        // petHolders[0] belongs to world 2, as the swipe test shows, and appears once that world
        // opens.
        Assert.True(PetController.instance.petHolders[0].activeSelf);
        Assert.Null(first.Text("World 2/Unlock2/Text"));
        // The two unlocks leave 300 crystals, from a new game's 0.
        Assert.Equal("300", first.Text("UI/Top/Crystals"));
        // With three worlds open a tap on world 1 counts once (the tutorials, which hold taps, off).
        TutorialScript.instance.otherTutorials = false;
        first.Do("click UI/Cheats/TutorialOff");
        // ileKlik is a static tap counter, so it carries the count across worlds.
        int taps = TapController.ileKlik;
        first.Do("tap World 1/TapHolder/Tap1");
        Assert.Equal(taps + 1, TapController.ileKlik);
        NoErrorsOfMine();

        // Restart quits, which saves, then loads the same save folder. Worlds 2 and 3 must come
        // back unlocked and world 4 still locked.
        using (GameDriver again = first.Restart())
        {
            Assert.True(Engine.Find("World 3/TapHolder/Tap3").activeSelf);
            Assert.False(Engine.Find("World 4/TapHolder/Tap4").activeSelf);
            Assert.Null(again.Text("World 3/Unlock3/Text"));
            Assert.NotNull(again.Text("World 4/Unlock4/Text"));
        }
    }

    [Fact]
    public void TheWorldUnlockBonusUnlocksAtTheLoweredAmountItShows()
    {
        using (GameDriver game = NewGame())
        {
            // Switching the tutorial off lets the bonus window take clicks.
            game.Do("click UI/Cheats/TutorialOff");
            GM.instance.AddCrystals(1000);
            game.Do("click UI/BonusButton");
            game.Do("wait 1");
            Assert.Equal("", game.Do("click UI/Bonuses/Bonus8/Kup"));
            game.Do("click UI/Bonuses/Close");
            // $1,480,000 is under world 2's usual $1.50M threshold, so the unlock only succeeds at
            // the lowered amount from Bonus8.
            GM.instance.AddMoney(new BigInteger(1480000));
            game.Do("wait 1");
            Assert.Equal("", game.Do("click World 2/Unlock2"));
            Assert.True(Engine.Find("World 2/TapHolder/Tap2").activeSelf);
        }
    }

    [Fact]
    public void SwipesSwitchWorldsOnceTheTutorialsAllowIt()
    {
        using (GameDriver game = NewGame())
        {
            // The swipe is accepted but, with the tutorial on, leaves world 1 active.
            Assert.Equal("", game.Do("swipe left"));
            Assert.Equal(1, GM.instance.activeWorld);
            game.Do("click UI/Cheats/TutorialOff");
            PetController pet = PetController.instance;
            // Swiping right from world 1 stays there, since no world lies to its left.
            game.Do("swipe right");
            Assert.Equal(1, GM.instance.activeWorld);
            game.Do("swipe left");
            Assert.Equal(2, GM.instance.activeWorld);
            // Each world sits 10 units apart, so world 2 puts the camera at x = 10.
            Assert.Equal(10f, GM.instance.cameraMain.transform.position.x);
            // The pets move under the tap object of the active world.
            Assert.Same(pet.tapObjectsForPets[1].transform, pet.pets.transform.parent);
            // World 2 is still locked: its lock shows, its pet holder stays hidden.
            Assert.False(pet.petHolders[0].activeSelf);
            Assert.NotNull(game.Text("World 2/Unlock2/Text"));
            // While the crystal shop is open, swipes do not change worlds.
            game.Do("click UI/CrystalsButton");
            game.Do("swipe left");
            Assert.Equal(2, GM.instance.activeWorld);
            game.Do("click UI/CrystalShop/Close");
            game.Do("swipe right");
            Assert.Equal(1, GM.instance.activeWorld);
            Assert.Same(pet.tapObjectsForPets[0].transform, pet.pets.transform.parent);
            NoErrorsOfMine();
        }
    }

    [Fact]
    public void CrystalsAreAddedSpentAndShown()
    {
        using (GameDriver game = NewGame())
        {
            GM.instance.AddCrystals(10);
            // 10 − 3 leaves a balance of 7.
            GM.instance.SubtractCrystals(3);
            Assert.Equal("7", game.Text("UI/Top/Crystals"));
            // The lifetime count keeps what was spent.
            Assert.Equal(10, GM.instance.totalCrystals);
        }
    }
}
