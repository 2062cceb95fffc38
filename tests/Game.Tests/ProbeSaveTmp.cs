using ScottGarland;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;
public class ProbeSaveTmp
{
    private readonly ITestOutputHelper o;
    public ProbeSaveTmp(ITestOutputHelper o) { this.o = o; }
    [Fact]
    public void Probe()
    {
        for (int k = 0; k < 25; k++)
        using (GameDriver game = GameDriver.NewGame())
        {
            int i = 0;
            for (; i < 40 && GM.instance.AllMoney < 5; i++) game.Do("tap World1/Tap");
            string s = "block " + GM.instance.blockRay + " ttap " + GM.instance.taps[0].tutorialTap + " taps " + i + " money " + GM.instance.AllMoney + " tut " + TutorialScript.instance.tutorialID + "\n";
            s += game.Do("click World1/Buy1");
            s += game.Do("wait 10");
            s += "money " + GM.instance.AllMoney + " tut " + TutorialScript.instance.tutorialID + "\n";
            s += game.Do("click World1/Obiekt1/Upgrade");
            s += game.Do("click World1/Obiekt1/Upgrade");
            s += game.Do("show World1/Obiekt1");
            if (game.Text("World1/Obiekt1/Level") != "3 lvl") { o.WriteLine(s); o.WriteLine(game.Do("show World1")); o.WriteLine(string.Join("\n", Engine.Errors)); return; }
        }
    }
}
