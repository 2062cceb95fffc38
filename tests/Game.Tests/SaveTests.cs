/*
 * Checks saving and loading by running the game, stopping it and starting a new GameDriver on the
 * same save folder. Tests cover a normal quit and start, the two reset buttons, saves made by a
 * pause or by the regular commit before the app is killed, and a damaged or missing save entry.
 * After each start they compare money, building level, lands and crystals, or check that a fresh
 * game began, and assert no save errors were logged.
 */
using ScottGarland;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class SaveTests
{
    public SaveTests() { Random.InitState(8); }

    private static void NoSaveErrors()
    {
        // Errors naming SaveLoad, SaveGame.On or Reset. fail the test, except those starting with
        // "Exception in SaveGame.Awake".
        Assert.DoesNotContain(Engine.Errors, e => (e.Contains("SaveLoad") || e.Contains("SaveGame.On") || e.Contains("Reset."))
            && !e.StartsWith("Exception in SaveGame.Awake"));
    }

    /// <summary>Taps until the first building can be bought, buys it and upgrades it twice.</summary>
    private static void BuyAndUpgradeTheFirstBuilding(GameDriver game)
    {
        for (int i = 0; i < 40 && GM.instance.AllMoney < 5; i++)
        {
            game.Do("tap World 1/TapHolder/Tap1");
        }
        game.Do("click World 1/Buy1");
        // The wait builds up money for the two upgrades, which take the building to level 3.
        game.Do("wait 10");
        game.Do("click World 1/Obiekt1/Upgrade");
        game.Do("click World 1/Obiekt1/Upgrade");
    }

    [Fact]
    public void QuitAndStartAgainShowsTheSameMoneyBuildingsLandsAndCrystals()
    {
        using (GameDriver game = GameDriver.NewGame())
        {
            BuyAndUpgradeTheFirstBuilding(game);
            GM.instance.AddMoney(new BigInteger(1500000)); // stands in for a long play
            game.Do("wait 1.5");
            Assert.Equal("", game.Do("click World 2/Unlock2"));
            Assert.Equal("3 lvl", game.Text("World 1/Obiekt1/Level"));
            Assert.True(Engine.Find("World 2/TapHolder/Tap2").activeSelf);
            int crystals = GM.instance.AllCrystals;
            // Unlocking world 2 brings the crystal count to at least 100, which must survive the
            // restart.
            Assert.True(crystals >= 100);
            BigInteger money = GM.instance.AllMoney;
            BigInteger lifetime = GM.instance.zarobionaKasa;
            using (GameDriver again = game.Restart())
            {
                // Money and zarobionaKasa may only grow across the restart, since income goes on.
                Assert.True(GM.instance.AllMoney >= money);
                Assert.True(GM.instance.zarobionaKasa >= lifetime);
                Assert.Equal("3 lvl", again.Text("World 1/Obiekt1/Level"));
                Assert.Null(again.Text("World 1/Buy1/Price"));
                Assert.NotNull(again.Text("World 1/Buy2/Price"));
                Assert.True(Engine.Find("World 2/TapHolder/Tap2").activeSelf);
                Assert.False(Engine.Find("World 2/Unlock2").activeSelf);
                Assert.True(GM.instance.Worlds[1].GetComponent<WorldControll>().tapButtonUnlocked);
                Assert.Equal(crystals, GM.instance.AllCrystals);
                Assert.Equal(crystals.ToString(), again.Text("UI/Top/Crystals"));
                NoSaveErrors();
            }
        }
    }

    [Theory]
    [InlineData("ResetScene")]
    [InlineData("ResetGame")]
    public void ResetStartsAFreshGameNowAndOnTheNextStart(string button)
    {
        // The game is restarted once first, so the reset runs on a game that was loaded from a
        // save.
        using (GameDriver first = GameDriver.NewGame())
        using (GameDriver game = first.Restart())
        {
            BuyAndUpgradeTheFirstBuilding(game);
            // The 20 s wait lets the game write its save file before the reset.
            game.Do("wait 20");
            Assert.True(SaveLoad.instance.SaveGameFileExists());
            SaveLoad before = SaveLoad.instance;
            System.DateTime clicked = System.DateTime.UtcNow;
            game.Do("click UI/Reset/" + button);
            game.Do("wait 8");
            // The play time starts again too: the time of the loaded save is not carried over.
            Assert.True(SaveGame.GetTimePlayed() <= System.DateTime.UtcNow - clicked);
            Assert.Equal("Main", SceneManager.GetActiveScene().name);
            Assert.NotSame(before, SaveLoad.instance);
            Assert.True(GM.instance.zarobionaKasa < 100);
            Assert.NotNull(game.Text("World 1/Buy1/Price"));
            // The old scene's tutorial listeners are skipped: the new tutorial's first step ends with a tap.
            game.Do("tap World 1/TapHolder/Tap1");
            Assert.Empty(Engine.Errors);
            // Only ResetGame sets ResetSaveFinal to 1; ResetScene leaves it at 0.
            Assert.Equal(button == "ResetGame" ? 1 : 0, PlayerPrefs.GetInt("ResetSaveFinal"));
            // Killed before the new game's first save: the old run must not come back.
            using (GameDriver again = new GameDriver(game.SaveFolder))
            {
                // Reset cleared every setting too: the start screen asks for Play as on a first launch.
                again.Do("wait 3");
                Assert.Equal("Start", SceneManager.GetActiveScene().name);
                again.Do("click Start/Play");
                again.Do("wait 3");
                Assert.Equal("Main", SceneManager.GetActiveScene().name);
                Assert.True(GM.instance.zarobionaKasa < 100);
                Assert.NotNull(again.Text("World 1/Buy1/Price"));
                NoSaveErrors();
            }
        }
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void PauseOrTheRegularCommitSavesTheGameSoItComesBackAfterTheAppIsKilled(bool pause)
    {
        using (GameDriver game = GameDriver.NewGame())
        {
            BuyAndUpgradeTheFirstBuilding(game);
            if (pause)
            {
                // The pause is what triggers the save here; in the other case the 21 s wait lets
                // the regular commit happen.
                Engine.Pause(true);
            }
            else
            {
                game.Do("wait 21");
            }
            string level = game.Text("World 1/Obiekt1/Level");
            Assert.NotNull(level);
            // Killed: the next start comes without a quit.
            using (GameDriver again = new GameDriver(game.SaveFolder))
            {
                again.Do("wait 3");
                Assert.Equal(level, again.Text("World 1/Obiekt1/Level"));
                NoSaveErrors();
            }
        }
    }

    [Theory]
    [InlineData("not a save")]
    [InlineData(null)]
    public void ADamagedOrMissingSaveStartsANewGame(string damaged)
    {
        string folder;
        using (GameDriver game = GameDriver.NewGame())
        {
            BuyAndUpgradeTheFirstBuilding(game);
            folder = game.SaveFolder;
        }
        // A damaged entry replaces the saved game in PlayerPrefs; a null case removes the entry
        // altogether.
        if (damaged != null)
        {
            PlayerPrefs.SetString("savegame", damaged);
        }
        else
        {
            PlayerPrefs.DeleteKey("savegame");
        }
        PlayerPrefs.Save();
        using (GameDriver again = new GameDriver(folder))
        {
            again.Do("wait 3");
            // The game must still reach the main scene, loaded, with a fresh run.
            Assert.Equal("Main", SceneManager.GetActiveScene().name);
            Assert.True(SaveLoad.instance.loaded);
            Assert.True(GM.instance.zarobionaKasa < 100);
            Assert.NotNull(again.Text("World 1/Buy1/Price"));
            // The unreadable save is only logged by SaveGame: no exception leaves it.
            Assert.DoesNotContain(Engine.Errors, e => e.Contains("SaveGame."));
            NoSaveErrors();
        }
    }
}
