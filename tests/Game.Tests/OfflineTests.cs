/*
 * Checks offline earnings, the piñata shop's extra hours, the ad income bonus, the leaving
 * notification and the no-connection case. Earning builds a game that makes $5 a second. Back
 * makes the time server's clock lag by the time away and waits long enough for the connection
 * check to save that lagging last-online time. It then restarts with an unshifted clock, so the
 * gap appears as time away. Paid measures the money change caused by one command. NoErrorsHere
 * checks the error log for messages from the parts under test.
 */
using System;
using System.Linq;
using Assets.SimpleAndroidNotifications;
using ScottGarland;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

public class OfflineTests
{
    /// <summary>
    /// xUnit creates the class once per test, so each test reseeds Random with 9.
    /// </summary>
    public OfflineTests() { UnityEngine.Random.InitState(9); }

    /// <summary>A new game past its first tutorial (the game's own cheat button), with the first building
    /// bought with tapped money: it earns $5 a second.</summary>
    private static GameDriver Earning()
    {
        GameDriver game = NewGame();
        // Taps until $5 is reached, the price of the first building, giving up after 40 taps.
        for (int i = 0; i < 40 && GM.instance.AllMoney < 5; i++)
        {
            game.Do("tap World 1/TapHolder/Tap1");
            game.Do("wait 0.1");
        }
        game.Do("click World 1/Buy1");
        game.Do("wait 2");
        Assert.Equal(new BigInteger(5), GM.instance.moneyPerSec);
        return game;
    }

    private static GameDriver NewGame()
    {
        GameDriver game = GameDriver.NewGame();
        game.Do("click UI/Cheats/TutorialOff");
        game.Do("wait 1");
        return game;
    }

    /// <summary>The game started again after `away`: the time server's clock ran that far behind while the
    /// last-online time was saved (the connection check saves it every 10 s).</summary>
    private static GameDriver Back(GameDriver game, TimeSpan away)
    {
        // The clock lags by exactly `away`, so the saved last-online time is now minus `away`.
        game.Host.TimeServer.Clock = () => DateTime.UtcNow - away;
        // 12 seconds covers at least one of the 10-second saves.
        game.Do("wait 12");
        return game.Restart();
    }

    private static long Paid(GameDriver game, string click)
    {
        BigInteger before = GM.instance.AllMoney;
        Assert.Equal("", game.Do(click));
        // The money is a BigInteger, so the change goes through its string form to reach a long.
        // The result is negative when the command spends money.
        return long.Parse((GM.instance.AllMoney - before).ToString());
    }

    private static void NoErrorsHere()
    {
        // Any logged error containing one of these substrings fails the test.
        Assert.DoesNotContain(Engine.Errors, e => new[] { "Piniat", "BonusAd", "AdWindow", "Notification", "InternetConnection" }.Any(e.Contains));
    }

    [Fact]
    public void TheOfflineWindowShowsTheEarningsCappedByTheHoursAndTakePaysThemOnce()
    {
        using (GameDriver game = Back(Earning(), TimeSpan.FromHours(2)))
        {
            Assert.StartsWith("2 : 00 : 0", game.Text("UI/Offline/Time"));
            // Two hours away are capped at the one free hour.
            Assert.Equal("$18 000", game.Text("UI/Offline/Money").Trim()); // the free hour: 3600 s * $5
            // Up to $5 of extra income can land in the same frame.
            Assert.InRange(Paid(game, "click UI/Offline/Take"), 18000, 18005);
            Assert.Contains("not interactable", game.Do("click UI/Offline/Take"));
            game.Do("wait 3");
            // An empty result from show means the window has closed.
            Assert.Equal("", game.Do("show UI/Offline"));
            // The window is gone and money comes from income alone, so one second pays at most a
            // few dollars.
            Assert.InRange(Paid(game, "wait 1"), 0, 10);
            NoErrorsHere();
        }
    }

    [Fact]
    public void TheAdDoublesWhatTakePaysAndCancelPaysNothingExtra()
    {
        using (GameDriver game = Back(Earning(), TimeSpan.FromHours(2)))
        {
            game.Do("click UI/Offline/Ad");
            Assert.Equal("An ad starts in a moment", game.Text("UI/AdWindow/First/Text"));
            int ads = Advertisement.Shown.Count;
            // After the short countdown the ad runs, and it is recorded in Advertisement.Shown.
            game.Do("wait 2.5");
            Assert.Equal(ads + 1, Advertisement.Shown.Count);
            Assert.Null(game.Text("UI/AdWindow/First/Text"));
            // The ad doubles the capped 18000 to 36000.
            Assert.Equal("$36 000", game.Text("UI/Offline/Money").Trim());
            Assert.Contains("not interactable", game.Do("click UI/Offline/Ad"));
            Assert.InRange(Paid(game, "click UI/Offline/Take"), 36000, 36005);
        }
        using (GameDriver game = Back(Earning(), TimeSpan.FromHours(2)))
        {
            int ads = Advertisement.Shown.Count;
            game.Do("click UI/Offline/Ad");
            // Cancelling before the countdown ends shows no ad and leaves the amount undoubled.
            game.Do("click UI/AdWindow/First/Cancel");
            game.Do("wait 2.5");
            Assert.Equal(ads, Advertisement.Shown.Count);
            Assert.Equal("$18 000", game.Text("UI/Offline/Money").Trim());
            Assert.InRange(Paid(game, "click UI/Offline/Take"), 18000, 18005);
            NoErrorsHere();
        }
    }

    [Fact]
    public void TheShopSellsAnHourForEachPriceOnlyWhileItIsAffordable()
    {
        using (GameDriver game = NewGame())
        {
            Assert.Equal("", game.Do("click UI/PiniatsButton"));
            // With no money and no crystals, the base hour is shown and every offer is locked.
            Assert.Equal("Offline earnings time: 1h", game.Text("UI/Piniats/Hours"));
            foreach (string buy in new[] { "BuyGold", "BuyCrystals", "BuyPermanent" })
            {
                Assert.Contains("not interactable", game.Do("click UI/Piniats/" + buy));
            }
            game.Do("click UI/Piniats/Close");
            game.Do("wait 1");
            // A reward, then the shop opened before the next frame (from $200 on, the upgrade tutorial waits for
            // no window to be open and would lock the shop's button).
            GM.instance.AddMoney(new BigInteger(2000));
            // 2000 money and 65 crystals are enough for all three offers.
            GM.instance.AddCrystals(65);
            Assert.Equal("", game.Do("click UI/PiniatsButton"));
            // The gold hour costs about $2000, and the range allows for a little income during the
            // click.
            Assert.InRange(Paid(game, "click UI/Piniats/BuyGold"), -2000, -1990);
            Assert.Null(game.Text("UI/Piniats/BuyGold/Text")); // a single offer
            Assert.Equal("", game.Do("click UI/Piniats/BuyPermanent"));
            // 65 - 15 shows that the permanent hour costs 50 crystals.
            Assert.Equal(15, GM.instance.AllCrystals);
            Assert.Equal("", game.Do("click UI/Piniats/BuyCrystals"));
            // The crystal hour costs the remaining 15.
            Assert.Equal(0, GM.instance.AllCrystals);
            // The base hour plus the gold, permanent and crystal hours makes 4.
            Assert.Equal("Offline earnings time: 4h", game.Text("UI/Piniats/Hours"));
            Assert.True(Engine.Find("UI/Piniats/Temporary2/Active").activeSelf);
            Assert.True(Engine.Find("UI/Piniats/Permanent1/Active").activeSelf);
            // With 0 crystals, both crystal offers lock again.
            Assert.Contains("not interactable", game.Do("click UI/Piniats/BuyCrystals"));
            Assert.Contains("not interactable", game.Do("click UI/Piniats/BuyPermanent"));
            NoErrorsHere();
        }
    }

    [Fact]
    public void TheAdBonusDoublesIncomeForFourHoursAndSurvivesRestarts()
    {
        // Each call to Back replaces game with the restarted driver, so the finally block disposes
        // whichever driver is current.
        GameDriver game = Earning();
        try
        {
            game.Do("click UI/BonusAd/Watch");
            game.Do("wait 2");
            // The bonus doubles $5 a second to $10.
            Assert.Equal(new BigInteger(10), GM.instance.moneyPerSec);
            Assert.StartsWith("03:59:5", game.Text("UI/BonusTimer/Time"));
            Assert.Contains("not interactable", game.Do("click UI/BonusAd/Watch"));

            // One hour away leaves just under three hours of the four-hour bonus.
            game = Back(game, TimeSpan.FromHours(1));
            Assert.Equal(2, BonusAd.instance.bonusAdMultiplier);
            Assert.StartsWith("02:59:", game.Text("UI/BonusTimer/Time"));
            Assert.Equal(new BigInteger(10), GM.instance.moneyPerSec);

            // Three more hours bring the total past four, so the bonus has ended, income is back
            // to $5 and the ad can be watched again.
            game = Back(game, TimeSpan.FromHours(3));
            Assert.Equal(1, BonusAd.instance.bonusAdMultiplier);
            Assert.Null(game.Text("UI/BonusTimer/Time"));
            Assert.Equal(new BigInteger(5), GM.instance.moneyPerSec);
            Assert.Equal("", game.Do("click UI/BonusAd/Watch"));
            NoErrorsHere();
        }
        finally
        {
            game.Dispose();
        }
    }

    [Fact]
    public void LeavingSchedulesTheNotificationForWhenTheOfflineHoursAreFull()
    {
        // Scheduled notifications are kept statically, so the list is cleared first.
        NotificationManager.CancelAll();
        using (GameDriver game = NewGame())
        {
            game.Do("quit");
            // A game that earns nothing schedules no notification when it quits.
            Assert.Empty(NotificationManager.Scheduled); // nothing earns yet
        }
        using (GameDriver game = Earning())
        {
            // Pausing schedules one notification for when the one free hour is full.
            Engine.Pause(true);
            Assert.Equal(TimeSpan.FromHours(1), NotificationManager.Scheduled.Single().Delay);
            GM.instance.AddCrystals(50);
            game.Do("click UI/PiniatsButton");
            // The permanent hour raises the cap to 2 hours, so the notification scheduled on quit
            // is 2 hours away.
            game.Do("click UI/Piniats/BuyPermanent");
            game.Do("quit");
            Assert.Equal(TimeSpan.FromHours(2), NotificationManager.Scheduled.Last().Delay);
            Assert.Equal("Your offline earnings are waiting!", NotificationManager.Scheduled.Last().Title);
            NoErrorsHere();
        }
    }

    [Fact]
    public void NoWindowUnderThirtySecondsAwayAndNoTakeWithoutConnection()
    {
        // No time away shows no window and leaves taps unblocked.
        using (GameDriver game = Back(Earning(), TimeSpan.Zero))
        {
            Assert.Equal("", game.Do("show UI/Offline"));
            Assert.False(GM.instance.blockRay);
        }
        // With no income, time away shows no window either, and taps are not left blocked.
        using (GameDriver game = Back(NewGame(), TimeSpan.FromHours(1)))
        {
            game.Do("wait 2");
            Assert.Equal("", game.Do("show UI/Offline"));
            Assert.False(GM.instance.blockRay);
        }
        GameDriver offline = Earning();
        try
        {
            // Waits for the last-online time to be saved before the connection is cut.
            offline.Do("wait 12");
            // The reachability value is static and outlives the restart, so the next run starts
            // without a connection.
            Application.internetReachability = NetworkReachability.NotReachable;
            offline = offline.Restart();
            Assert.Equal("No internet connection", offline.Text("UI/Offline/NoInternet/Text"));
            Assert.Contains("not interactable", offline.Do("click UI/Offline/Take"));
            offline.Do("click UI/Offline/NoInternet/Close");
            offline.Do("wait 1");
            Assert.Equal("", offline.Do("show UI/Offline"));
            NoErrorsHere();
        }
        finally
        {
            // Restored in finally so later tests have a connection again. Tests do not run in
            // parallel, so no other test sees the changed value meanwhile.
            Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            offline.Dispose();
        }
    }

    [Fact]
    public void TimeUnderTheCapIsPaidInFullAndBoughtHoursRaiseTheCap()
    {
        using (GameDriver game = Back(Earning(), TimeSpan.FromMinutes(40)))
        {
            // 40 minutes is below the one-hour cap, so it is paid in full.
            Assert.StartsWith("$12 0", game.Text("UI/Offline/Money")); // 2400 s * $5
            // 2400 of 3600 s is 66.7%, shown as 66.
            Assert.Equal("66%", game.Text("UI/Offline/List/PiniatOffline(Clone)/Procent"));
        }
        GameDriver more = Earning();
        try
        {
            GM.instance.AddCrystals(50);
            more.Do("click UI/PiniatsButton");
            more.Do("click UI/Piniats/BuyPermanent");
            more = Back(more, TimeSpan.FromHours(3));
            // The permanent hour raises the cap to 2 hours, so 3 hours away pay 2 hours.
            Assert.Equal("$36 000", more.Text("UI/Offline/Money").Trim()); // 2 hours * 3600 s * $5
        }
        finally
        {
            more.Dispose();
        }
    }
}
