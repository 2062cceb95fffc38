/*
 * Drives whole game sessions through GameDriver to check the pet, its treats, bonuses and avatars,
 * and the donut bonus. Each test starts a new game, acts through UI paths with click, tap, hold,
 * wait and swipe commands, and sometimes sets state directly on the controllers to skip long play.
 * It then checks both controller fields and shown texts. Each test ends by asserting that
 * Engine.Errors holds no pet, treat or donut error.
 */
using ScottGarland;
using UnityEngine;
using Xunit;

public class PetTests
{
    /// <summary>
    /// xUnit builds a new instance for every test, so each test starts Unity's random generator
    /// from the same seed and gets the same drops and donut draws.
    /// </summary>
    public PetTests() { Random.InitState(5); }

    /// <summary>
    /// Brings the crystal count to an exact value by subtracting the difference from the current
    /// count. For example, with 30 crystals, SetCrystals(25) subtracts 5. Later calls in these
    /// tests also pass a value above the current count, which makes the subtracted amount negative.
    /// </summary>
    private static void SetCrystals(int crystals)
    {
        GM.instance.SubtractCrystals(GM.instance.AllCrystals - crystals);
    }

    /// <summary>
    /// Only errors whose text names a pet, treat or donut fail the test, so unrelated errors logged
    /// by the session are tolerated.
    /// </summary>
    private static void NoPetErrors()
    {
        Assert.DoesNotContain(Engine.Errors, e => e.Contains("Pet") || e.Contains("Treat") || e.Contains("Donut"));
    }

    [Fact]
    public void ATapDropsATreatThatFliesToThePetAndTreatsAreBoughtForCrystalsNotWhenTooFew()
    {
        using (GameDriver game = GameDriver.NewGame())
        {
            PetController pet = PetController.instance;
            TapController tap = GM.instance.taps[0];
            GameObject treat = null;
            // A third of the taps drop one (the player's, until the tutorial stops them, and the pet's).
            for (int i = 0; i < 1000 && treat == null; i++)
            {
                game.Do("tap World 1/TapHolder/Tap1");
                game.Do("wait 0.1");
                treat = tap.treats.Find(t => t.activeSelf);
            }
            Assert.NotNull(treat);
            Vector3 start = treat.transform.position;
            Vector3 target = GM.instance.TapTreatTarget.position;
            game.Do("wait 1");
            // Progress toward the target is judged by squared distance in x and y only; z is
            // ignored, and no square root is needed to compare.
            Vector3 left = target - treat.transform.position;
            Vector3 all = target - start;
            Assert.True(left.x * left.x + left.y * left.y < all.x * all.x + all.y * all.y);
            game.Do("wait 1.5");
            Assert.False(treat.activeSelf);
            Assert.True(pet.treatsCount >= 1);
            // The count on the pet button must match the controller's count once the treat has
            // landed.
            Assert.Equal(pet.treatsCount.ToString(), game.Text("UI/PetButton/Treats"));

            SetCrystals(0);
            game.Do("tap UI/PetButton");
            game.Do("click UI/PetWindow/Treats");
            int treats = pet.treatsCount;
            Assert.Contains("not interactable", game.Do("click UI/PetWindow/TreatShop/Buy1"));
            SetCrystals(25);
            // The Treats tab is clicked again after the crystal count changes, before the shop
            // buttons are tried against the new count.
            game.Do("click UI/PetWindow/Treats");
            Assert.Contains("not interactable", game.Do("click UI/PetWindow/TreatShop/Buy3"));
            game.Do("click UI/PetWindow/TreatShop/Buy2");
            Assert.InRange(pet.treatsCount - treats, 50, 51); // a treat from the pet's tap may land meanwhile
            // From 25 crystals, Buy2 leaves 5, so it cost 20 here; the next Buy2 must then be
            // refused.
            Assert.Equal(5, GM.instance.AllCrystals);
            Assert.Contains("not interactable", game.Do("click UI/PetWindow/TreatShop/Buy2"));
            NoPetErrors();
        }
    }

    [Fact]
    public void HoldingAStatUpgradesItInFiveTreatStepsRaisingTapMoneyAndCrystalChanceAndLevelsScaleThem()
    {
        using (GameDriver game = GameDriver.NewGame())
        {
            PetController pet = PetController.instance;
            TapController tap = GM.instance.taps[0];
            // The money buys the first four buildings, so the tap income measured before the
            // upgrades already includes them.
            GM.instance.AddMoney(new BigInteger(1000000));
            game.Do("click World 1/Buy1");
            game.Do("click World 1/Buy2");
            game.Do("click World 1/Buy3");
            game.Do("click World 1/Buy4");
            game.Do("wait 2");
            BigInteger before = tap.moneyTapAmount;
            // This sets the count to exactly 50 whatever treats have already landed.
            pet.AddTreats(50 - pet.treatsCount);
            game.Do("tap UI/PetButton");
            game.Do("wait 1");
            // Prices 10, 15, 20, 25: ten steps of 5 treats are three upgrades of +5% and 5/25 toward the fourth;
            // then the button goes inactive and the count does not go below zero.
            game.Do("hold UI/PetWindow/Bonuses/TapMoney/Upgrade 2");
            Assert.Equal("+ 16.0%", game.Text("UI/PetWindow/Bonuses/TapMoney/Stat"));
            Assert.Equal("5/25", game.Text("UI/PetWindow/Bonuses/TapMoney/Progress"));
            // After 10 + 15 + 20 + 5 = 50 treats the count reaches zero, but a treat from the
            // pet's tap may land meanwhile, hence up to 4.
            Assert.InRange(pet.treatsCount, 0, 4);
            game.Do("wait 1");
            // With under 5 treats, holding again must leave both the progress and the count
            // unchanged.
            game.Do("hold UI/PetWindow/Bonuses/TapMoney/Upgrade 1");
            Assert.Equal("5/25", game.Text("UI/PetWindow/Bonuses/TapMoney/Progress"));
            Assert.InRange(pet.treatsCount, 0, 4);
            pet.AddTreats(10);
            game.Do("wait 1");
            game.Do("tap UI/PetWindow/Bonuses/CrystalChance/Upgrade");
            game.Do("tap UI/PetWindow/Bonuses/CrystalChance/Upgrade");
            // The chance is a multiplier, so the displayed +3.0% appears as 1.03, compared to
            // three decimal places.
            Assert.Equal(1.03f, pet.petCrystalChance, 3);
            Assert.Equal("+ 3.0%", game.Text("UI/PetWindow/Bonuses/CrystalChance/Stat"));
            game.Do("wait 1.5");
            // The ratio is taken in doubles parsed from the decimal strings, so it keeps its
            // fraction; a 15% money bonus plus level effects falls within 1.13 to 1.17.
            Assert.InRange(double.Parse(tap.moneyTapAmount.ToString()) / double.Parse(before.ToString()), 1.13, 1.17);

            // A level every 200 taps (then 250, ...) adds 1% to every stat.
            pet.currentTaps = pet.tapsForLvl - 1;
            // Setting currentTaps one short of tapsForLvl lets the pet's own next tap during this
            // wait raise the level.
            game.Do("wait 5");
            Assert.Equal("2", game.Text("UI/PetButton/Level"));
            Assert.EndsWith("/250", game.Text("UI/PetWindow/TapsForLevel"));
            Assert.Equal("+ 16.2%", game.Text("UI/PetWindow/Bonuses/TapMoney/Stat"));
            // The tap time stat is shown in seconds, and the level scales it as it scales the
            // money stat.
            Assert.Equal("2.97s", game.Text("UI/PetWindow/Bonuses/TapTime/Stat"));
            NoPetErrors();
        }
    }

    [Fact]
    public void AnAvatarIsUnlockedFor200CrystalsAndSelectedAndThePetTapsOnlyAnUnlockedActiveWorld()
    {
        using (GameDriver game = GameDriver.NewGame())
        {
            PetController pet = PetController.instance;
            // One crystal short of the 200 price, the avatar's Buy button must refuse the click.
            SetCrystals(199);
            game.Do("tap UI/PetButton");
            game.Do("click UI/PetWindow/Avatars");
            Assert.Contains("not interactable", game.Do("click UI/PetWindow/AvatarSelect/Avatar1/Buy"));
            SetCrystals(200);
            game.Do("click UI/PetWindow/Avatars");
            game.Do("click UI/PetWindow/AvatarSelect/Avatar1/Buy");
            Assert.Equal(0, GM.instance.AllCrystals);
            // The wait lets the bought avatar's Pet object become active before it is checked.
            game.Do("wait 1.5");
            Assert.True(Engine.Find("UI/PetWindow/AvatarSelect/Avatar1/Pet").activeSelf);
            game.Do("click UI/PetWindow/AvatarSelect/Avatar1/Select");
            Assert.Equal(1, pet.activePet);
            Assert.Equal("Selected", game.Text("UI/PetWindow/AvatarSelect/Avatar1/Active"));
            // The formerly active avatar 0 must offer its Select button again.
            Assert.NotNull(game.Text("UI/PetWindow/AvatarSelect/Avatar0/Select/Text"));
            Assert.True(Engine.Find("World 1/PetHolder/Pets/Pet1").activeSelf);
            Assert.False(Engine.Find("World 1/PetHolder/Pets/Pet0").activeSelf);
            // Both windows are closed before the pet's taps are counted.
            game.Do("click UI/PetWindow/AvatarSelect/Close");
            game.Do("click UI/PetWindow/Close");

            int taps = pet.currentTaps;
            game.Do("wait 4");
            Assert.True(pet.currentTaps > taps);
            // Animator here exposes the triggers that have been set, so a fired "Tap" trigger
            // shows the pet's taps are animated.
            Assert.Contains("Tap", Engine.Find("World 1/PetHolder/Pets/Pet1").GetComponent<Animator>().Triggers);

            // On land 2, still locked, the pet goes to its hidden holder and taps nothing.
            GM.instance.swipeAble = true;
            game.Do("swipe left");
            Assert.Equal(2, GM.instance.activeWorld);
            Assert.False(Engine.Find("World 2/PetHolder").activeSelf);
            taps = pet.currentTaps;
            game.Do("wait 5");
            Assert.Equal(taps, pet.currentTaps);
            // Unlocked, the land shows the holder and the pet taps there.
            GM.instance.AddMoney(new BigInteger(10000000));
            // The wait lets the unlock button react to the new money before it is clicked.
            game.Do("wait 1.5");
            game.Do("click World 2/Unlock2");
            Assert.True(Engine.Find("World 2/PetHolder").activeSelf);
            game.Do("wait 4");
            Assert.True(pet.currentTaps > taps);
            NoPetErrors();
        }
    }

    [Fact]
    public void ADonutShowsOnABoughtBuildingGoesAwayUnopenedAndTappedStartsABoostThatEnds()
    {
        using (GameDriver game = GameDriver.NewGame())
        {
            DonutController donuts = DonutController.instance;
            // With no building bought, no donut holder may become active even after 35 s.
            game.Do("wait 35");
            Assert.DoesNotContain(donuts.DonutsHolders, h => h.activeSelf);
            GM.instance.AddMoney(new BigInteger(5));
            game.Do("click World 1/Buy1");
            // A donut appears only on a bought building, here within 31 s of buying the first one.
            game.Do("wait 31");
            GameObject holder = Engine.Find("World 1/Obiekt1/DonutHolder");
            Assert.True(holder.activeSelf);
            // Left alone, it goes after 30 s; the next comes 20-30 s later.
            game.Do("wait 30");
            Assert.False(holder.activeSelf);
            Assert.False(donuts.donutOnScreen);
            // The unopened donut leaves no child behind in the holder.
            Assert.Equal(0, holder.transform.childCount);
            game.Do("wait 31");
            Assert.True(holder.activeSelf);
            // The new donut is found by its name under the holder, and the tap commands use that
            // path.
            DonutScript donut = holder.transform.GetChild(0).GetComponent<DonutScript>();
            string path = "World 1/Obiekt1/DonutHolder/" + donut.name;

            // Not while a window is open.
            game.Do("tap UI/PetButton");
            game.Do("tap " + path);
            // While the pet window is open, tapping the donut must not open it.
            Assert.False(donuts.donutOpen);
            game.Do("click UI/PetWindow/Close");

            game.Do("tap " + path);
            game.Do("wait 1.5");
            Assert.False(holder.activeSelf);
            // An opened donut moves to the controller's donutParent.
            Assert.Equal(donuts.donutParent, donut.transform.parent);
            Assert.Equal(1, donut.donutID); // the seed's draw: more critical taps for a while
            Assert.Equal(donut.donutNormalBonus, donuts.higherChanceforCritTaps);
            Assert.True(donuts.donutBonusActive);
            // After the 1.5 s wait, the timer text shows one second less than the donut's
            // duration.
            Assert.Equal((donut.donutNormalTimeBonus - 1) + "s", game.Text("UI/DonutTimer/Time"));
            game.Do("wait " + donut.donutNormalTimeBonus);
            Assert.False(donuts.donutBonusActive);
            // When the boost ends, the crit-tap multiplier returns to 1.
            Assert.Equal(1f, donuts.higherChanceforCritTaps);
            NoPetErrors();
        }
    }

    [Fact]
    public void TreatsStatsAndAvatarsAreKeptOverARestart()
    {
        using (GameDriver game = GameDriver.NewGame())
        {
            PetController pet = PetController.instance;
            // The 200 crystals pay for avatar 3, and the treats pay for the three TreatChance
            // upgrades.
            pet.AddTreats(20);
            SetCrystals(200);
            game.Do("tap UI/PetButton");
            game.Do("wait 1");
            game.Do("tap UI/PetWindow/Bonuses/TreatChance/Upgrade");
            game.Do("tap UI/PetWindow/Bonuses/TreatChance/Upgrade");
            game.Do("tap UI/PetWindow/Bonuses/TreatChance/Upgrade");
            game.Do("click UI/PetWindow/Avatars");
            game.Do("click UI/PetWindow/AvatarSelect/Avatar3/Buy");
            game.Do("click UI/PetWindow/AvatarSelect/Avatar3/Select");
            // The count is read after the spending and just before the restart, so it includes any
            // treats that landed meanwhile.
            int treats = pet.treatsCount;
            using (GameDriver again = game.Restart())
            {
                // The controller is fetched again so the checks see the instance as loaded after
                // the restart.
                pet = PetController.instance;
                Assert.Equal(treats, pet.treatsCount);
                Assert.Equal(3, pet.activePet);
                Assert.True(pet.petForUnlock[3].unlocked);
                Assert.Equal("+ 35.0%", again.Text("UI/PetWindow/Bonuses/TreatChance/Stat"));
                again.Do("tap UI/PetButton");
                Assert.Equal(treats.ToString(), again.Text("UI/PetWindow/TreatsCount"));
                Assert.Equal("5/15", again.Text("UI/PetWindow/Bonuses/TreatChance/Progress"));
                Assert.True(Engine.Find("World 1/PetHolder/Pets/Pet3").activeSelf);
                NoPetErrors();
            }
        }
    }
}
