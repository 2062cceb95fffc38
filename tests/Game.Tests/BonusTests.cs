// The bonus window, instant money, the reminders, the crystal shop (billing answers unpaid) and the profile.
using System.Linq;
using ScottGarland;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.Purchasing;
using Xunit;

public class BonusTests
{
    /// <summary>
    /// Fails the test if any message in Engine.Errors names one of these classes or parts of the
    /// bonus, reminder, shop or profile code. UnityEventBase.Run reports a throwing listener there
    /// and goes on, so a failing click handler would otherwise leave no trace in the asserts.
    /// </summary>
    private static void NoErrorsInMyArea()
    {
        Assert.DoesNotContain(Engine.Errors, e => e.Contains("in Bonus.") || e.Contains("BonusController") || e.Contains("Reminders")
            || e.Contains("Monety") || e.Contains("IAPManager") || e.Contains("GameProduct") || e.Contains("Profil"));
    }

    /// <summary>A new game past the first-run tutorial (which locks the window buttons), by the cheat panel's
    /// button; the pet's taps drop no crystals meanwhile, so the crystal counts below are the purchases'.</summary>
    private static GameDriver NewGame()
    {
        GameDriver game = GameDriver.NewGame();
        game.Do("click UI/Cheats/TutorialOff");
        TapController.szansaNaKrysztal = 0;
        game.Do("wait 2.1");
        // Zeroes the crystal balance, whatever the new game started with, so each test counts
        // crystals from zero. For example, AddCrystals(100) followed by a 20-crystal bonus leaves
        // exactly 80.
        GM.instance.SubtractCrystals(GM.instance.AllCrystals);
        return game;
    }

    private static bool PromoEvent()
    {
        // True once any "Promo_bonus" analytics event has been recorded. A bonus bought from the
        // window's own button records none; one bought after opening the window from a reminder
        // offer records one.
        return Analytics.Events.Any(ev => ev.name == "Promo_bonus");
    }

    [Fact]
    public void BuyingABonusRaisesItsLevelAppliesItsMultiplierAndShowsPriceAndPercent()
    {
        using (GameDriver game = NewGame())
        {
            GM.instance.AddMoney(new BigInteger(5));
            // The $5 buys the first building, whose "$5" income is the base the first bonus later
            // doubles.
            game.Do("click World 1/Buy1");
            Assert.Equal("$5", game.Text("World 1/Obiekt1/Income").Trim());
            GM.instance.AddCrystals(100);
            game.Do("click UI/BonusButton");
            Assert.True(BonusController.instance.opened);
            game.Do("wait 1");
            // Do answers "" for a click that went through, and a message such as "not
            // interactable" for a locked button.
            Assert.Equal("", game.Do("click UI/Bonuses/Bonus1/Kup"));
            // 100 crystals minus the first level's price of 20 leaves 80. The next level's price
            // then shows as "40".
            Assert.Equal(80, GM.instance.AllCrystals);
            Assert.Equal(2f, Obiekt_controll.moneyAmountBonus);
            // $5 income times the 2x multiplier gives $10.
            Assert.Equal("$10", game.Text("World 1/Obiekt1/Income").Trim());
            Assert.Equal("100%", game.Text("UI/Bonuses/Bonus1/Percent"));
            Assert.Equal("1/10", game.Text("UI/Bonuses/Bonus1/Level"));
            Assert.Equal("40", game.Text("UI/Bonuses/Bonus1/Kup/Price"));
            game.Do("click UI/Bonuses/Bonus7/Kup");
            // One level of Bonus7 gives a 0.98 cost factor, shown as "-2%". It costs 15, since the
            // balance drops from 80 to the 65 on the top bar.
            Assert.Equal(0.98f, Obiekt_controll.tanszeUlepszenia);
            Assert.Equal("-2%", game.Text("UI/Bonuses/Bonus7/Percent"));
            Assert.Equal("65", game.Text("UI/Top/Crystals"));
            game.Do("click UI/Bonuses/Bonus12/Kup");
            // The chance was set to 0 in NewGame, yet it ends at 0.33 × 1.3, so the bonus sets it
            // from that base rather than scaling the current value. The comparison allows 4
            // decimal places of float error.
            Assert.Equal(0.33f * 1.3f, TapController.szansaNaKrysztal, 4);
            // This window was opened from its button, not from an offer, so no promo event may
            // appear.
            Assert.False(PromoEvent());
            game.Do("click UI/Bonuses/Close");
            Assert.False(BonusController.instance.opened);
            NoErrorsInMyArea();
        }
    }

    [Fact]
    public void ABonusCannotBeBoughtWithTooFewCrystalsAndBoughtLevelsComeBackAfterARestart()
    {
        using (GameDriver game = NewGame())
        {
            GM.instance.AddCrystals(15);
            game.Do("click UI/BonusButton");
            game.Do("wait 1");
            // 15 crystals are below the price of 20, so the buy button is locked.
            Assert.Contains("not interactable", game.Do("click UI/Bonuses/Bonus1/Kup"));
            GM.instance.AddCrystals(10);
            // The short wait runs frames so the window can re-check the button after the balance
            // changes; the next click depends on that.
            game.Do("wait 0.2");
            game.Do("click UI/Bonuses/Bonus1/Kup");
            // 25 − 20 = 5, which is below the next price of 40, so the button is locked again.
            Assert.Equal(5, GM.instance.AllCrystals);
            Assert.Contains("not interactable", game.Do("click UI/Bonuses/Bonus1/Kup"));
            GM.instance.AddCrystals(100);
            game.Do("click UI/Bonuses/Bonus7/Kup");
            game.Do("click UI/Bonuses/Bonus7/Kup");
            // Two levels at -2% each read "-4%".
            Assert.Equal("-4%", game.Text("UI/Bonuses/Bonus7/Percent"));
            // Restart starts a new game from the save, so everything asserted inside comes back
            // from stored levels.
            using (GameDriver again = game.Restart())
            {
                Assert.Equal("-4%", again.Text("UI/Bonuses/Bonus7/Percent"));
                // bonus[0] is the window's first entry (Bonus1). Its iloscUzytych of 1 matches the
                // one level bought before the restart.
                Assert.Equal(1f, BonusController.instance.bonus[0].GetComponent<Bonus>().iloscUzytych);
                Assert.Equal(2f, Obiekt_controll.moneyAmountBonus);
                Assert.Equal("40", again.Text("UI/Bonuses/Bonus1/Kup/Price"));
                Assert.Equal("1/10", again.Text("UI/Bonuses/Bonus1/Level"));
                NoErrorsInMyArea();
            }
        }
    }

    [Fact]
    public void InstantMoneyAddsTheIncomeOfItsSecondsForCrystals()
    {
        using (GameDriver game = NewGame())
        {
            GM.instance.AddMoney(new BigInteger(5));
            game.Do("click World 1/Buy1");
            game.Do("wait 1");
            // The rate is read after a second of running, once the building is earning.
            BigInteger perSecond = GM.instance.CurrentMoneyPerSec();
            Assert.True(perSecond > 0);
            GM.instance.AddCrystals(200);
            game.Do("click UI/BonusButton");
            game.Do("wait 1");
            BigInteger before = GM.instance.AllMoney;
            game.Do("click UI/Bonuses/Bonus10/Kup");
            // The test checks "at least" because building income may also arrive in the frames of
            // the click.
            Assert.True(GM.instance.AllMoney >= before + perSecond * 1200);
            // 200 − 50: instant money costs 50 crystals.
            Assert.Equal(150, GM.instance.AllCrystals);
            // The label uses the same BigNumbers formatting (6 digits, "$" sign) as the test, so
            // the strings must match exactly.
            Assert.Equal(GM.instance.BigNumbers(perSecond * 1200, 6, "$"), game.Text("UI/Bonuses/Bonus10/InstantMoney"));
            // Instant money is a one-off buy: its entry, bonus[9], keeps iloscUzytych at 0.
            Assert.Equal(0f, BonusController.instance.bonus[9].GetComponent<Bonus>().iloscUzytych);
            NoErrorsInMyArea();
        }
    }

    [Fact]
    public void RemindersShowAtTheirTimesAndOpenTheBonusWindowOrTheCrystalShop()
    {
        using (GameDriver game = NewGame())
        {
            // Text gives null while the offer window is not shown.
            Assert.Null(game.Text("UI/Reminders/MoreEarnings/Window/Text"));
            game.Do("wait 430");
            Assert.Equal("Offer: more building earnings", game.Text("UI/Reminders/MoreEarnings/Window/Text"));
            // 20 crystals is exactly Bonus1's price, enough to buy it right after the offer opens
            // the window.
            GM.instance.AddCrystals(20);
            game.Do("click UI/Reminders/MoreEarnings/Window/Open");
            Assert.Null(game.Text("UI/Reminders/MoreEarnings/Window/Text"));
            Assert.True(BonusController.instance.opened);
            Assert.Contains("Start", BonusController.instance.bonus[0].GetComponent<Animator>().Triggers);
            game.Do("wait 1");
            game.Do("click UI/Bonuses/Bonus1/Kup");
            Assert.True(PromoEvent());
            game.Do("click UI/Bonuses/Close");
            // Closing the window clears both the offer flag and the ray block that the open window
            // set.
            Assert.False(RemindersController.instance.promoShow);
            Assert.False(GM.instance.blockRay);

            // The crystal sale comes after two days of play (the cheat panel's +1 hour, 48 times) and a minute more.
            for (int hour = 0; hour < 48; hour++)
            {
                game.Do("click UI/Cheats/Hour");
            }
            // The 62 s are the minute plus a margin after the 48 hours given by the loop above.
            game.Do("wait 62");
            Assert.NotNull(game.Text("UI/Reminders/PromoCrystals/Window/Time"));
            game.Do("click UI/Reminders/PromoCrystals/Window/Open");
            Assert.True(GM.instance.blockRay);
            // Opening the sale shows the crystal shop through MonetyControll's "PopUp" trigger and
            // blocks world input until the shop is closed.
            Assert.Contains("PopUp", MonetyControll.Instance.anim.Triggers);
            Assert.True(Engine.Find("UI/Reminders/CrystalTap").activeSelf);
            game.Do("click UI/CrystalShop/Close");
            Assert.False(GM.instance.blockRay);
            NoErrorsInMyArea();
        }
    }

    [Fact]
    public void AnOfferClosedOrLeftAloneOpensNothingAndDoesNotComeBackTheSameDay()
    {
        using (GameDriver game = NewGame())
        {
            game.Do("wait 430");
            game.Do("click UI/Reminders/MoreEarnings/Window/Close");
            Assert.Null(game.Text("UI/Reminders/MoreEarnings/Window/Text"));
            Assert.False(BonusController.instance.opened);
            // Another full 430 s brings no offer back, because it was closed the same day.
            game.Do("wait 430");
            Assert.Null(game.Text("UI/Reminders/MoreEarnings/Window/Text"));
            // Past 1620 s of play the cheap upgrades offer arms and shows 180 s later; left alone it closes after 120 s.
            game.Do("click UI/Cheats/Hour");
            // 185 and 122 s are 5 and 2 s past the 180 and 120 s that the offer needs to show and
            // to close.
            game.Do("wait 185");
            Assert.Equal("Offer: cheaper building upgrades", game.Text("UI/Reminders/CheapUpgrades/Window/Text"));
            game.Do("wait 122");
            Assert.Null(game.Text("UI/Reminders/CheapUpgrades/Window/Text"));
            Assert.False(BonusController.instance.opened);
            NoErrorsInMyArea();
        }
    }

    [Fact]
    public void TheCrystalShopShowsPricesAndOnlyAPaidPurchaseAddsCrystals()
    {
        using (GameDriver game = NewGame())
        {
            game.Do("click UI/CrystalsButton");
            Assert.True(GM.instance.blockRay);
            // The price label is the store's price string for "crystals_100", not a fixed text.
            Assert.Equal(IAPManager.Instance.GetPriceByProductId("crystals_100"), game.Text("UI/CrystalShop/Product1/Price"));
            Assert.Equal("550", game.Text("UI/CrystalShop/Product2/Count"));
            game.Do("click UI/CrystalShop/Product2/Buy");
            Assert.Equal("crystals_550", StandInStore.PurchaseAttempts.Last());
            Assert.Equal(0, GM.instance.AllCrystals);
            Assert.False(GM.instance.blockRay);
            // Only when the store reports the purchase as paid do the 550 crystals reach the
            // balance and the top bar.
            StandInStore.CompletePurchaseForTest("crystals_550");
            Assert.Equal(550, GM.instance.AllCrystals);
            Assert.Equal("550", game.Text("UI/Top/Crystals"));
            NoErrorsInMyArea();
        }
    }

    [Fact]
    public void TheProfileButtonShowsThePlayersStatistics()
    {
        using (GameDriver game = NewGame())
        {
            GM.instance.AddCrystals(7);
            // "show" answers "" for a hidden panel, and one "path: text" line per label for a
            // shown one.
            Assert.Equal("", game.Do("show UI/Profile"));
            game.Do("click UI/Options/Profile");
            Assert.True(ProfilControll.Instance.profileOpened);
            Assert.True(GM.instance.blockRay);
            Assert.Contains("UI/Profile/crystalsCountText: " + GM.instance.totalCrystals, game.Do("show UI/Profile"));
            Assert.Equal(TapController.ileKlik.ToString(), game.Text("UI/Profile/tapCountText"));
            Assert.Equal(GM.instance.BigNumbers(GM.instance.zarobionaKasa, 6, "$"), game.Text("UI/Profile/moneyEarnedText"));
            game.Do("click UI/Profile/Close");
            Assert.False(ProfilControll.Instance.profileOpened);
            Assert.False(GM.instance.blockRay);
            // The wait lets the panel finish closing before the test checks that it is hidden.
            game.Do("wait 1");
            Assert.Equal("", game.Do("show UI/Profile"));
            NoErrorsInMyArea();
        }
    }
}
