/*
 * Tests achievements, the first-run and later tutorials, options and language, the platform
 * sign-in requests, the exit dialog, the cheat panel, and two small helpers. Each test starts a
 * game with GameDriver, usually ends the tutorials, and chains commands with Do. It then checks UI
 * texts, sprites, static counters and the fields of the game's singletons. Restarts on the same
 * save folder check which choices are kept. NoErrorsOfMine looks for logged errors from the parts
 * under test.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class OtherTests
{
    /// <summary>
    /// Each test instance reseeds Random with 11.
    /// </summary>
    public OtherTests() { UnityEngine.Random.InitState(11); }

    /// <summary>
    /// Substrings that mark an error as coming from the parts under test.
    /// </summary>
    private static readonly string[] mine = { "Osiagniecia", "Tutorial", "Opcje", "Jezyk", "Quality", "GooglePlay", "Exit", "add10", "Float", "ButtonInactiveHide", "SignTap", "FPS" };

    /// <summary>
    /// Runs the commands in order and ignores their results, so a refused command does not stop the
    /// chain. Only the asserts after it catch a failure.
    /// </summary>
    private static void Do(GameDriver game, params string[] commands) => Array.ForEach(commands, c => game.Do(c));

    /// <summary>Taps the first world's tap spot (a tap counts once per 1/15 s) until the condition holds or max times.</summary>
    private static void Taps(GameDriver game, Func<bool> done, int max = 100)
    {
        // The 0.1 s wait is longer than the 1/15 s tap window, so every tap counts.
        for (int i = 0; i < max && !done(); i++)
        {
            Do(game, "tap World 1/TapHolder/Tap1", "wait 0.1");
        }
    }

    /// <summary>The cheat panel ends the first-run tutorial; the later ones are switched off as a finished save has them.</summary>
    private static void NoTutorial(GameDriver game)
    {
        game.Do("click UI/Cheats/TutorialOff");
        // The later tutorials have no cheat, so the flag is cleared directly.
        TutorialScript.instance.otherTutorials = false;
    }

    private static void NoErrorsOfMine() => Assert.DoesNotContain(Engine.Errors, e => mine.Any(e.Contains));

    [Fact]
    public void AchievementsCountProgressAndPayEachReachedLevelOnce()
    {
        using GameDriver game = GameDriver.NewGame();
        NoTutorial(game);
        // Row 0 is the tap-count achievement.
        OsiagnieciaPostep taps = OsiagnieciaController.instance.achievements[0];
        Taps(game, () => TapController.ileKlik >= 20);
        // Gives the achievements panel time to refresh before its texts are read.
        game.Do("wait 1.5");
        Assert.Equal("!", game.Text("UI/AchievementsButton/Ready/Text"));
        Assert.EndsWith("/$20 ", game.Text("UI/Achievements/Row0/Progress"));

        game.Do("click UI/AchievementsButton");
        // Opening the window clears the "!" badge and blocks taps on the world behind it.
        Assert.Null(game.Text("UI/AchievementsButton/Ready/Text"));
        Assert.True(GM.instance.blockRay);
        int crystals = GM.instance.AllCrystals;
        game.Do("click UI/Achievements/Row0/Claim");
        // The second click is refused because the level has already been paid.
        Assert.Equal("UI/Achievements/Row0/Claim is not interactable\n", game.Do("click UI/Achievements/Row0/Claim"));
        Assert.Equal(crystals + 5, GM.instance.AllCrystals);
        Assert.Equal(1, GM.instance.iloscOsiagniec);
        // The claim pays 5 crystals and raises both the achievement count and the row's level to
        // 1.
        Assert.Equal(1, taps.level);
        game.Do("wait 1.5");
        Assert.EndsWith("/$10 000 ", game.Text("UI/Achievements/Row0/Progress"));
        // The 10-tap reward pays once, then waits for 50.
        ScottGarland.BigInteger money = GM.instance.AllMoney;
        game.Do("click UI/Achievements/TapCount/Claim");
        // Compared as strings because the values are BigIntegers.
        Assert.Equal((money + 5000).ToString(), GM.instance.AllMoney.ToString());
        Assert.Equal("UI/Achievements/TapCount/Claim is not interactable\n", game.Do("click UI/Achievements/TapCount/Claim"));
        NoErrorsOfMine();
    }

    [Fact]
    public void PerSecondRowCountsEachLevelFromZeroWhileOthersCountPastTheClaimedGoals()
    {
        using GameDriver game = GameDriver.NewGame();
        NoTutorial(game);
        // Just past the second goal (500 000 000) once the first (50 000) is claimed.
        GM.instance.maxMoneyPerSec = 500010000;
        // The crystals cheat puts row 10 past its first goal. Rows 2 and 10 are then each claimed
        // once.
        Do(game, "click UI/Cheats/Crystals", "wait 2.5", "click UI/Achievements/Row2/Claim", "click UI/Achievements/Row10/Claim", "wait 1.5");
        OsiagnieciaPostep perSec = OsiagnieciaController.instance.achievements[2], crystals = OsiagnieciaController.instance.achievements[10];
        // The per-second row starts again from 0 after a claim, while the crystals row keeps its
        // claimed goal as its base.
        Assert.Equal("0", perSec.lastPoziom.ToString());
        Assert.Equal(crystals.achievementLevels[0].ToString(), crystals.lastPoziom.ToString());
        // 500 010 000 is above the second goal, so the per-second row can still be claimed.
        Assert.True(perSec.Odbierz.interactable);
        Assert.Equal(2, GM.instance.iloscOsiagniec);
    }

    [Fact]
    public void FirstRunTutorialFollowsThePlayerToTheEndAndAReturningPlayerGetsNone()
    {
        using GameDriver game = GameDriver.NewGame();
        TutorialScript tutorial = TutorialScript.instance;
        Assert.Equal("1", tutorial.tutorialID);
        // During the first step of the tutorial, the crates button is locked.
        Assert.Equal("UI/CratesButton is not interactable\n", game.Do("click UI/CratesButton"));
        // Taps move the tutorial from step 1 to step 2.
        Taps(game, () => tutorial.tutorialID == "2");
        Assert.Equal("2", tutorial.tutorialID);
        Assert.Equal("TutorialAnim2", tutorial.animTut.state);
        game.Do("click World 1/Buy1");
        Taps(game, () => tutorial.tutorialID == "3");
        Assert.Equal("3", tutorial.tutorialID);
        // Buying, upgrading and claiming an achievement each move the tutorial one step further.
        Do(game, "wait 3", "click World 1/Obiekt1/Upgrade");
        Taps(game, () => tutorial.tutorialID == "4");
        Assert.Equal("4", tutorial.tutorialID);
        Do(game, "wait 1.5", "click UI/AchievementsButton", "click UI/Achievements/Row0/Claim", "click UI/Achievements/Close");
        Assert.Equal("5", tutorial.tutorialID);
        // Claiming and opening the free crate leads to step 6.
        Do(game, "click UI/CratesButton", "click UI/Crates/Free/Claim", "click UI/Crates/Open", "tap UI/Crates/Carousel/Left", "wait 1",
            "tap UI/Crates/Carousel/Middle", "wait 3", "click UI/Crates/Carousel/Close", "click UI/Crates/Close", "wait 1");
        Assert.Equal("6", tutorial.tutorialID);
        Do(game, "click UI/CardsButton", "wait 0.5", "tap UI/Cards/List/Karta0", "wait 0.5", "tap UI/Cards/Slot1", "click UI/Cards/Close", "wait 1");
        // Placing a card in a slot ends the first-run tutorial.
        Assert.False(tutorial.tutorial);

        // The later ones, each when the money comes: hold an upgrade, piñatas, swipe to a new world, prestige.
        Assert.Equal("TutorialUpgradeAnim", tutorial.animTut.state);
        // Holding the upgrade finishes that tutorial, and the large cheat sum starts the piñata
        // one.
        Do(game, "hold World 1/Obiekt1/Upgrade 3", "click UI/Cheats/Money100m", "wait 2");
        Assert.Equal("TutorialAnimPiniat", tutorial.animTut.state);
        Do(game, "click UI/PiniatsButton", "click UI/Piniats/BuyGold", "click UI/Piniats/Close", "wait 1");
        Assert.Equal("TutorialAnimNewWorld", tutorial.animTut.state);
        Do(game, "swipe left", "wait 0.5");
        Assert.Equal("TutorialAnimNewWorldUnlock", tutorial.animTut.state);
        Do(game, "click World 2/Unlock2", "swipe right", "click UI/Cheats/Money1e21", "wait 1");
        Assert.Equal("TutorialAnimPrestige", tutorial.animTut.state);
        // Reaching the prestige window ends the later tutorials. Cancel on the warning then leaves
        // without prestiging.
        Do(game, "click UI/PrestigeButton", "click UI/Prestige/Window/Get/Prestige");
        Assert.False(tutorial.otherTutorials);
        Do(game, "click UI/Prestige/Uwaga/Cancel", "click UI/Prestige/Window/Close", "wait 1");
        Assert.Equal("", game.Do("click UI/CratesButton"));
        NoErrorsOfMine();

        using GameDriver again = game.Restart();
        again.Do("wait 3");
        // After the restart, both tutorial flags come from the save, so neither runs and the hand
        // stays hidden.
        Assert.False(TutorialScript.instance.tutorial || TutorialScript.instance.otherTutorials);
        Assert.False(Engine.Find("UI/Tutorial/Hand").activeSelf);
        Assert.Equal("", again.Do("click UI/CratesButton"));
    }

    [Fact]
    public void ALaterTutorialWaitsUntilTheOpenWindowIsClosed()
    {
        using GameDriver game = GameDriver.NewGame();
        // The money cheat is used while the achievements window is open.
        Do(game, "click UI/Cheats/TutorialOff", "click UI/AchievementsButton", "click UI/Cheats/Money", "wait 1");
        Button bonuses = Engine.Find("UI/BonusButton").GetComponent<Button>();
        // While the window is open the tutorial is not started and the bonus button stays usable.
        Assert.False(TutorialScript.instance.waitForTutorialEnd);
        Assert.True(bonuses.interactable);
        Do(game, "click UI/Achievements/Close", "wait 1");
        Assert.Equal("TutorialUpgradeAnim", TutorialScript.instance.animTut.state);
        // Closing the window starts the upgrade tutorial, which locks the bonus button.
        Assert.False(bonuses.interactable);
    }

    [Fact]
    public void OptionsChangeTheAudioLanguageAndQualityAndAreKept()
    {
        using GameDriver game = GameDriver.NewGame();
        Do(game, "wait 1", "click UI/OptionsButton", "click UI/Options/Sound", "click UI/Options/Music", "click UI/Options/Languages/Polish",
            "click UI/Options/QualityButton", "click UI/Options/Quality/Medium", "click UI/Options/Quality/Close");
        // One press on Sound gives volume 0.45, and one press on Music silences the music.
        Assert.Equal(0.45f, AudioListener.volume);
        Assert.Equal(0f, Engine.Find("UI/Options/BackgroundMusic").GetComponent<AudioSource>().volume);
        using GameDriver again = game.Restart();
        // After the restart, the sprites show that sound, music, language and quality were all
        // kept.
        Assert.Equal("SoundMin", Engine.Find("UI/Options/Sound").GetComponent<Image>().sprite.name);
        Assert.Equal("MusicOff", Engine.Find("UI/Options/Music").GetComponent<Image>().sprite.name);
        Assert.Equal("PolishActive", Engine.Find("UI/Options/Languages/Flag").GetComponent<Image>().sprite.name);
        // Medium quality is level 1.
        Assert.Equal(1, QualitySettings.GetQualityLevel());
        // Each press steps the sound 1 -> 0 -> 2 (full), music back on.
        Do(again, "click UI/Options/Sound", "click UI/Options/Sound", "click UI/Options/Music");
        Assert.Equal(1f, AudioListener.volume);
        // Music comes back at 0.2 and full sound is 1.
        Assert.Equal(0.2f, Engine.Find("UI/Options/BackgroundMusic").GetComponent<AudioSource>().volume);
        Assert.True(GM.instance.musicActive);
        Do(again, "click UI/Options/Language", "click UI/Options/Language", "click UI/Options/Cloud/Save");
        // The language button toggles its panel, so two presses fire PopUp and then Hide.
        Assert.Equal(new[] { "PopUp", "Hide" }, Engine.Find("UI/Options/Languages/animate").GetComponent<Animator>().Triggers);
        Assert.Equal("Save", again.Text("UI/Options/Cloud/SavePanel/Text"));
        NoErrorsOfMine();
    }

    [Fact]
    public void LanguageButtonsSwitchTheTextsAtOnceAndTheChoiceIsKept()
    {
        using GameDriver game = GameDriver.NewGame();
        Do(game, "click UI/OptionsButton", "click UI/Options/Languages/Polish");
        // The Polish texts replace the English ones straight away, without a restart.
        Assert.Equal("Kup\n$5", game.Text("World 1/Buy1/Price").Trim());
        using GameDriver again = game.Restart();
        Assert.Equal("Kup\n$5", again.Text("World 1/Buy1/Price").Trim());
        // The offline-hours label is also translated.
        Assert.Equal("Czas zarobku offline: 1h", again.Text("UI/Piniats/Hours"));
        Do(again, "click UI/OptionsButton", "click UI/Options/Languages/English");
        Assert.Equal("Buy\n$5", again.Text("World 1/Buy1/Price").Trim());
        Assert.Equal("Offline earnings time: 1h", again.Text("UI/Piniats/Hours"));
    }

    [Fact]
    public void AFirstLaunchAsksToSignInRetriesAfterTheTimeoutAndShowsTheNoConnectionWindow()
    {
        // The request log is static, so it is cleared to hold only this test's requests.
        Social.Requests.Clear();
        using GameDriver game = new GameDriver();
        Assert.Null(game.Text("Start/NoConnection/Text"));
        game.Do("wait 2");
        // The no-connection window appears within 2 seconds, after one sign-in attempt.
        Assert.Equal("No internet connection", game.Text("Start/NoConnection/Text"));
        Assert.Equal(new[] { "Authenticate" }, Social.Requests);
        game.Do("wait 8.5");
        // A second attempt is made within 10.5 seconds of starting.
        Assert.Equal(new[] { "Authenticate", "Authenticate" }, Social.Requests);
    }

    [Fact]
    public void SignInScreensRunWithNobodySignedInAndNothingIsReported()
    {
        using GameDriver game = GameDriver.NewGame();
        NoTutorial(game);
        Social.Requests.Clear();
        Do(game, "click UI/LeaderboardButton", "click UI/AchievementsButton", "click UI/Achievements/GooglePlay");
        // The two screens are requested even though nobody is signed in, and nothing else is sent.
        Assert.Equal(new[] { "ShowLeaderboardUI", "ShowAchievementsUI" }, Social.Requests);
        // A land's row turns claimable once the land is unlocked, pays once and closes; its platform
        // achievement is kept for a report once someone is signed in, also on the next start.
        Do(game, "click UI/Achievements/Close", "click UI/Cheats/Money", "wait 1.5", "click World 2/Unlock2", "wait 2.5");
        // Unlocking the second land makes row 11 reach its goal of 1.
        Assert.Equal("$1 /$1 ", game.Text("UI/Achievements/Row11/Progress"));
        int crystals = GM.instance.AllCrystals;
        Do(game, "click UI/Achievements/Row11/Claim", "wait 1.5");
        Assert.Equal(crystals + 5, GM.instance.AllCrystals);
        // After the claim pays 5 crystals, the row is hidden.
        Assert.Null(game.Text("UI/Achievements/Row11/Progress"));
        using GameDriver again = game.Restart();
        again.Do("wait 5");
        Assert.True(OsiagnieciaController.instance.achievements[11].achievementTaken);
        // The achievement is marked as taken but not yet shown on the platform, and no progress
        // report is sent.
        Assert.False(OsiagnieciaController.instance.achievements[11].achievementGPGsShowed);
        Assert.Null(again.Text("UI/Achievements/Row11/Progress"));
        Assert.DoesNotContain(Social.Requests, r => r.StartsWith("ReportProgress"));
        NoErrorsOfMine();
    }

    [Fact]
    public void ExitDialogBlocksTapsAndQuitsAndTheCheatPanelAddsItsValues()
    {
        using GameDriver game = GameDriver.NewGame();
        NoTutorial(game);
        Do(game, "wait 5", "click UI/OptionsButton", "click UI/Options/Exit");
        // The pet taps too (every few seconds): ten taps of the player count only when the dialog is closed.
        int taps = TapController.ileKlik;
        Taps(game, () => false, 10);
        // While the dialog is open the player's taps are not counted, and only one pet tap may get
        // through.
        Assert.True(TapController.ileKlik <= taps + 1);
        game.Do("click UI/Exit/No");
        taps = TapController.ileKlik;
        Taps(game, () => false, 10);
        // After No closes the dialog, all ten taps count.
        Assert.True(TapController.ileKlik >= taps + 10);

        int crystals = GM.instance.AllCrystals;
        double seconds = SaveLoad.instance.gameSeconds;
        Do(game, "click UI/Cheats/Money", "click UI/Cheats/Crystals", "click UI/Cheats/Prestige", "click UI/Cheats/Hour");
        Assert.True(GM.instance.AllMoney >= 1000000000);
        // The crystals cheat adds exactly 1 000 000 000. The other cheats are checked with lower
        // bounds because income and taps may add more.
        Assert.Equal(crystals + 1000000000, GM.instance.AllCrystals);
        Assert.True(GM.instance.posiadanePrestize >= 10000);
        Assert.True(SaveLoad.instance.gameSeconds >= seconds + 3600);

        Do(game, "click UI/OptionsButton", "click UI/Options/Exit", "click UI/Exit/Yes");
        // Yes asks the application to quit.
        Assert.True(Application.quitRequested);
        // A manager taken down after the quit is not made anew.
        UnityEngine.Object.Destroy(EventManager.Instance.gameObject);
        Engine.Frame();
        Assert.Null(EventManager.Instance);
        NoErrorsOfMine();
    }

    [Fact]
    public void SmallPartsFloatTextsAndUniqueCharacters()
    {
        // Editor helper: the characters of a Resources text that are not in its list.
        string folder = Path.Combine(Path.GetTempPath(), "unique-" + Guid.NewGuid().ToString("N"));
        // The finder reads from Assets/Resources under the current directory, so a temporary tree
        // is built for it.
        Directory.CreateDirectory(Path.Combine(folder, "Assets", "Resources"));
        File.WriteAllText(Path.Combine(folder, "Assets", "Resources", "terms.txt"), "Zażółć gęślą jaźń!");
        string cwd = Directory.GetCurrentDirectory();
        try
        {
            // The working directory is shared by the whole process, so it is changed inside try
            // and restored in finally.
            Directory.SetCurrentDirectory(folder);
            // The scene is reset so that only the finder runs in the next frame.
            Engine.Reset();
            FindUniqueCharacters finder = new GameObject("Finder").AddComponent<FindUniqueCharacters>();
            finder.fileName = "terms.txt";
            finder.fileFinalName = "unique.txt";
            Engine.Frame();
            // The plain Latin letters and the "!" are dropped, and the other characters are
            // written to unique.txt.
            Assert.Equal("żółć ęśąźń", File.ReadAllText(Path.Combine(folder, "Assets", "Resources", "unique.txt")));
        }
        finally
        {
            Directory.SetCurrentDirectory(cwd);
        }

        using GameDriver game = GameDriver.NewGame();
        GameObject ui = Engine.Find("UI");
        // The float texts are placed under the UI object.
        FloatControll.CreateFloatText(ui, "+$5", null);
        FloatControll.CreateFloatTextCrit(ui, "+$125", null);
        Assert.Equal("+$5", game.Text("UI/PopUpTextParent(Clone)/Text"));
        Assert.Equal("+$125", game.Text("UI/CritTextParent(Clone)/Text"));
        game.Do("wait 1.5");
        // Within 1.5 seconds the plain float text removes itself.
        Assert.Null(Engine.Find("UI/PopUpTextParent(Clone)"));
    }
}
