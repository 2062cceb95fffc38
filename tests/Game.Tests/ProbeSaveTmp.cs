using ScottGarland;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;
public class ProbeSaveTmp
{
    private readonly ITestOutputHelper o;
    public ProbeSaveTmp(ITestOutputHelper o) { this.o = o; }
    string St() { var t = TutorialScript.instance; return $"tut {t.tutorial} other {t.otherTutorials} id {t.tutorialID} up {t.tutorialUpgrade} pin {t.tutorialPiniat} sw {t.tutorialSwipe} pr {t.tutorialPrestige} cnt {t.tutorialsCount} block {GM.instance.blockRay} pbtn {GM.instance.Prestige.GetComponent<UnityEngine.UI.Button>().interactable}"; }
    [Fact]
    public void Probe()
    {
        using (GameDriver game = GameDriver.NewGame())
        {
            o.WriteLine(game.Do("click UI/Cheats/TutorialOff")); o.WriteLine(St());
            for (int i = 0; i < 9; i++) game.Do("tap World1/Tap");
            o.WriteLine(game.Do("click World1/Buy1")); game.Do("wait 2"); o.WriteLine(St());
            for (int i = 0; i < 17; i++) game.Do("click UI/Cheats/Money");
            game.Do("wait 2"); o.WriteLine(St());
            var b = GM.instance.Prestige.GetComponent<UnityEngine.UI.Button>();
            var obj = GM.instance.buildings[0];
            obj.PressButton();
            for (int i = 0; i < 40; i++) { Engine.Frame(0.05f); if (i % 5 == 0) o.WriteLine(i + " " + St()); }
            obj.StopPressing(); Engine.Frame(); o.WriteLine(St());
            game.Do("wait 2"); o.WriteLine(St());
            game.Do("wait 5"); o.WriteLine(St()); o.WriteLine(string.Join("\n", Engine.Errors));
        }
    }
}
