/*
 * Drives the game through GameDriver text commands and checks the active scene, on-screen texts
 * and a saved launch flag. One test follows a first launch through the Play button; the other
 * restarts a started game and expects Main straight away.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class StartTests
{
    [Fact]
    public void FirstLaunchWaitsOnTheStartScreenThenPlayReachesMainWithTheWorldShown()
    {
        using (GameDriver game = new GameDriver())
        {
            // Waiting first shows that a first launch stays on Start rather than moving on by
            // itself.
            game.Do("wait 2");
            Assert.Equal("Start", SceneManager.GetActiveScene().name);
            game.Do("click Start/Play");
            game.Do("wait 3");
            Assert.Equal("Main", SceneManager.GetActiveScene().name);
            // Trim keeps surrounding whitespace out of the compared text.
            Assert.Equal("$0", game.Text("UI/Top/Money").Trim());
            Assert.Equal("Buy\n$5", game.Text("World 1/Buy1/Price").Trim());
            Assert.Equal(1, PlayerPrefs.GetInt("NotFirstGameLaunch"));
        }
    }

    [Fact]
    public void ReturningPlayerGoesOnToMainWithoutPressingPlay()
    {
        using (GameDriver first = GameDriver.NewGame())
        using (GameDriver again = first.Restart())
        {
            // No Play click is issued, so only the restart itself can have reached Main.
            Assert.Equal("Main", SceneManager.GetActiveScene().name);
            Assert.NotNull(again.Text("UI/Top/Money"));
        }
    }
}
