/*
 * Exercises crates and the daily login end to end by driving the running game with typed commands
 * and then reading UI texts and the game's singletons. Each test starts a game with its own save
 * folder. It sets up state through cheat buttons or direct GM calls, then clicks, taps and waits.
 * Passing days are simulated by restarting on the same save folder with the time server's clock
 * moved forward. Some features start only after a real network answer, so the Until helper polls
 * for them. NoErrorsHere then checks the engine's error log for messages about these features.
 */
using System;
using System.Linq;
using ScottGarland;
using UnityEngine;
using Xunit;

public class CratesTests
{
    /// <summary>
    /// xUnit builds a new instance for every test, so each test begins with UnityEngine.Random
    /// seeded to 7.
    /// </summary>
    public CratesTests() { UnityEngine.Random.InitState(7); }

    /// <summary>A new game with the first-run tutorial switched off (the game's cheat button) and the crates
    /// window open.</summary>
    private static GameDriver Opened(GameDriver game)
    {
        // The tutorial must be switched off first, because during the first-run tutorial the
        // crates button answers "not interactable".
        game.Do("click UI/Cheats/TutorialOff");
        // Do returns an empty string when a command succeeds and a message otherwise, so this
        // checks that the window actually opened.
        Assert.Equal("", game.Do("click UI/CratesButton"));
        game.Do("wait 1");
        return game;
    }

    /// <summary>Runs the game on in short steps until done: the daily login starts only once the connection
    /// check (a real ping, which each frame gives real time to) has answered.</summary>
    private static void Until(GameDriver game, Func<bool> done)
    {
        // The loop gives at most 600 steps of 0.05 s, which is 30 s of game time, and checks the
        // condition before each step. The assert after it turns a timeout into a failure.
        for (int i = 0; i < 600 && !done(); i++)
        {
            game.Do("wait 0.05");
        }
        Assert.True(done());
    }

    /// <summary>The daily login has started: it writes the money days' labels.</summary>
    private static bool DailyStarted(GameDriver game)
    {
        // The label stays empty until the daily login fills it in.
        return game.Text("UI/DailyLogin/Day2/Opis") != "";
    }

    private static SkrzynkaScript Crate(int id)
    {
        // The tests use index 0 for the crate that the Normal buy button and the free claim add
        // to, and index 2 for the large crate.
        return SkrzynieController.instance.skrzynkiBazowe[id].GetComponent<SkrzynkaScript>();
    }

    private static void NoErrorsHere()
    {
        // Fails if any logged error contains one of these substrings, so only errors from the
        // crate and daily-login code count.
        Assert.DoesNotContain(Engine.Errors, e => new[] { "Skrzyn", "Crate", "Snap", "DailyLogin" }.Any(e.Contains));
    }

    private static long Number(string shown)
    {
        // Keeps only the digits, so "$18 000" becomes 18000. Any decimal point is lost as well, so
        // this is only useful for whole-number texts, and a text with no digits throws.
        return long.Parse(new string(shown.Where(char.IsDigit).ToArray()));
    }

    [Fact]
    public void ACrateIsBoughtForItsPriceInCrystalsWhileTheyCoverIt()
    {
        using (GameDriver game = GameDriver.NewGame())
        {
            // Adding the difference sets the balance to exactly 60, which is enough for two crates
            // at 30.
            GM.instance.AddCrystals(60 - GM.instance.AllCrystals);
            Opened(game);
            int crystals = GM.instance.AllCrystals;
            Assert.Equal("", game.Do("click UI/Crates/Normal/Buy"));
            // 60 - 30 leaves 30 crystals, exactly the price of a second crate.
            Assert.Equal(crystals - 30, GM.instance.AllCrystals);
            Assert.Equal("1 x", game.Text("UI/Crates/Normal/Count"));
            Assert.Equal("", game.Do("click UI/Crates/Normal/Buy")); // crystals equal to the price still buy
            // After the second buy the balance is 0, so the button locks.
            Assert.Contains("not interactable", game.Do("click UI/Crates/Normal/Buy"));
            Assert.Equal(2, Crate(0).count);
            NoErrorsHere();
        }
    }

    [Fact]
    public void ACrateOpenedInTheCarouselPaysMinutesOfIncomeCrystalsAndACardAndTheNextOneOpensAfter()
    {
        using (GameDriver game = GameDriver.NewGame())
        {
            game.Do("click UI/Cheats/TutorialOff");
            game.Do("click UI/Cheats/Money");
            // The money cheat pays for the first building, and from then on it earns $5 a second.
            game.Do("click World 1/Buy1");
            game.Do("wait 2");
            Assert.Equal(new BigInteger(5), GM.instance.moneyPerSec);
            // The crystals cheat funds the two large crates bought below.
            game.Do("click UI/Cheats/Crystals");
            Opened(game);
            game.Do("click UI/Crates/Open");
            game.Do("wait 1");
            game.Do("tap UI/Crates/Carousel/Right"); // the large crate to the middle (the medium one stands there first)
            game.Do("wait 1");
            game.Do("click UI/Crates/Carousel/Close");
            game.Do("wait 1");
            // Buying two large crates means one is left after the first opening, and the third tap
            // finds none.
            game.Do("click UI/Crates/Large/Buy");
            game.Do("click UI/Crates/Large/Buy");
            game.Do("click UI/Crates/Open"); // the large crate is in the middle again, bought now
            game.Do("wait 1");

            // These are snapshots taken before the tap, so each reward can be measured as a
            // difference.
            BigInteger money = GM.instance.AllMoney;
            int crystals = GM.instance.AllCrystals;
            int cards = SaveLoad.instance.idKartOtrzymanych.Count;
            game.Do("tap UI/Crates/Carousel/Middle");
            game.Do("wait 2");
            long paid = Number(game.Text("UI/Crates/Carousel/Reward/Money"));
            // 60 minutes at $5 a second is 18000 and 180 minutes is 54000.
            Assert.InRange(paid, 60 * 60 * 5, 180 * 60 * 5); // 60-180 minutes of $5 a second
            // One minute of $5 a second is 300, so the payout must be a whole number of minutes.
            Assert.Equal(0, paid % 300);
            Assert.InRange(long.Parse((GM.instance.AllMoney - money - paid).ToString()), 0, 50); // and the building's cycles, the pet's taps
            int won = int.Parse(game.Text("UI/Crates/Carousel/Reward/Crystals/Text"));
            Assert.InRange(won, 15, 40);
            Assert.InRange(GM.instance.AllCrystals - crystals - won, 0, 4); // the pet's taps may drop 2 now and then
            Assert.Equal(cards + 1, SaveLoad.instance.idKartOtrzymanych.Count);
            Assert.Equal(KartyController.instance.GetCardDescription(GM.instance.lastAddCard), game.Text("UI/Crates/Carousel/Reward/Card/Description"));
            // Two were bought and one was opened, which leaves one.
            Assert.Equal(1, Crate(2).count);

            game.Do("click UI/Crates/Carousel/Reward/Close");
            game.Do("tap UI/Crates/Carousel/Middle");
            game.Do("wait 2");
            Assert.Equal(0, Crate(2).count);
            // After the second opening the opened count is 2.
            Assert.Equal(2, GM.instance.ileSkrzynek);
            game.Do("click UI/Crates/Carousel/Reward/Close");
            game.Do("tap UI/Crates/Carousel/Middle"); // none left of it
            game.Do("wait 2");
            // Tapping an empty slot changes nothing, and the reward panel stays hidden, so its
            // text reads null.
            Assert.Equal(2, GM.instance.ileSkrzynek);
            Assert.Null(game.Text("UI/Crates/Carousel/Reward/Money"));
            NoErrorsHere();
        }
    }

    [Fact]
    public void TheFreeCrateIsClaimedOnceWithTheCountdownShownAndAgainAfterTwelveHours()
    {
        using (GameDriver first = Opened(GameDriver.NewGame()))
        {
            // The tutorial's first free crate is ready at once.
            Assert.Equal("", first.Do("click UI/Crates/Free/Claim"));
            // The free crate goes into the same stock as the Normal one.
            Assert.Equal(1, Crate(0).count);
            Assert.Contains("not interactable", first.Do("click UI/Crates/Free/Claim"));
            // Game time at the moment of the claim, used to work out the expected countdown.
            float claimed = Time.time;
            // Waits until the connection check has stored a last-online time.
            Until(first, () => GM.instance.lastOnlineDateTime != default(DateTime)); // the time away counts from it
            first.Do("wait 40");
            TimeSpan left = TimeSpan.Parse(first.Text("UI/Crates/Free/Countdown"));
            // 43200 s is 12 hours. The countdown must equal 12 hours minus the game time since the
            // claim, allowing for about a second of rounding either way.
            Assert.InRange(left.TotalSeconds, 43200 - (Time.time - claimed) - 2, 43200 - (Time.time - claimed) + 1);
            NoErrorsHere();

            // The clock is 12 hours ahead, so the cooldown has passed. The countdown is hidden and
            // a second claim adds to the saved count of 1.
            using (GameDriver game = Opened(first.Restart(h => h.TimeServer.Clock = () => DateTime.UtcNow.AddHours(12))))
            {
                Assert.Null(game.Text("UI/Crates/Free/Countdown"));
                Assert.Equal("", game.Do("click UI/Crates/Free/Claim"));
                Assert.Equal(2, Crate(0).count);
                Assert.Contains("not interactable", game.Do("click UI/Crates/Free/Claim"));
                NoErrorsHere();
            }
        }
    }

    [Fact]
    public void OnEachNewDayTheStreakAdvancesAndThatDaysRewardIsGivenOnce()
    {
        using (GameDriver first = GameDriver.NewGame())
        {
            Until(first, () => DailyStarted(first));
            // On the very first day the streak starts at 1 and the window is not opened.
            Assert.False(DailyLogin.instance.canvasDaily.enabled);
            Assert.Equal(1, DailyLogin.instance.numberOfSequentialDailyLogins);
            // One day later the streak grows to 2 and the window opens.
            using (GameDriver day2 = first.Restart(h => h.TimeServer.Clock = () => DateTime.UtcNow.AddDays(1)))
            {
                Until(day2, () => DailyLogin.instance.canvasDaily.enabled);
                Assert.Equal(2, DailyLogin.instance.numberOfSequentialDailyLogins);
                int crystals = GM.instance.AllCrystals;
                Assert.Equal("", day2.Do("click UI/DailyLogin/Day1/Odbierz"));
                // This reward pays 100 crystals, and a second click is refused.
                Assert.Equal(crystals + 100, GM.instance.AllCrystals);
                Assert.Contains("not interactable", day2.Do("click UI/DailyLogin/Day1/Odbierz"));
                // The window closes by itself within the next 3 seconds.
                day2.Do("wait 3");
                Assert.False(DailyLogin.instance.canvasDaily.enabled);
                Assert.Equal("Taken", day2.Text("UI/DailyLogin/Day1/Odliczanie/Text"));
                NoErrorsHere();

                // The clock is set relative to real time, so AddDays(2) is one day after the
                // previous run.
                using (GameDriver day3 = day2.Restart(h => h.TimeServer.Clock = () => DateTime.UtcNow.AddDays(2)))
                {
                    Until(day3, () => DailyLogin.instance.canvasDaily.enabled);
                    Assert.Equal(3, DailyLogin.instance.numberOfSequentialDailyLogins);
                    Assert.Equal("$1.00M", day3.Text("UI/DailyLogin/Day2/Opis").Trim());
                    BigInteger money = GM.instance.AllMoney;
                    Assert.Equal("", day3.Do("click UI/DailyLogin/Day2/Odbierz"));
                    Assert.Equal(money + 1000000, GM.instance.AllMoney); // no income yet: the floor only
                    NoErrorsHere();
                    // Five days from now is three days after the previous run, so the missed days
                    // reset the streak.
                    using (GameDriver later = day3.Restart(h => h.TimeServer.Clock = () => DateTime.UtcNow.AddDays(5)))
                    {
                        Until(later, () => DailyLogin.instance.canvasDaily.enabled);
                        Assert.Equal(1, DailyLogin.instance.numberOfSequentialDailyLogins); // days were skipped: the streak starts again
                    }
                }
            }
        }
    }

    [Fact]
    public void WithoutNetworkTimeANewDayGivesNoRewardUntilTheTimeCanBeHad()
    {
        // The first run's clock lags by a day, so its saved login looks a day old. This
        // constructor does not press Play, so the next line does it.
        using (GameDriver first = new GameDriver(null, h => h.TimeServer.Clock = () => DateTime.UtcNow.AddDays(-1)))
        {
            first.Do("click Start/Play");
            Until(first, () => DailyStarted(first));
            // With the time server stopped, no network time arrives.
            using (GameDriver offline = first.Restart(h => h.TimeServer.Stop()))
            {
                Until(offline, () => DailyStarted(offline));
                offline.Do("wait 3");
                // The labels are written, but without network time the window stays shut, the
                // streak stays at 1 and the claim button's text is hidden.
                Assert.False(DailyLogin.instance.canvasDaily.enabled);
                Assert.Equal(1, DailyLogin.instance.numberOfSequentialDailyLogins);
                Assert.Null(offline.Text("UI/DailyLogin/Day1/Odbierz/Text"));
                // The restart has no setup, so the new host's time server answers again and the
                // new day is counted.
                using (GameDriver online = offline.Restart())
                {
                    Until(online, () => DailyLogin.instance.canvasDaily.enabled);
                    Assert.Equal(2, DailyLogin.instance.numberOfSequentialDailyLogins);
                    NoErrorsHere();
                }
            }
        }
    }
}
