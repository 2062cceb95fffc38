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
        for (int k = 0; k < 6; k++)
        using (GameDriver game = GameDriver.NewGame())
        {
            int i = 0;
            for (; i < 40 && GM.instance.AllMoney < 5; i++) game.Do("tap World1/Tap");
            o.WriteLine("taps " + i + " money " + GM.instance.AllMoney + " tut " + TutorialScript.instance.tutorialID);
            o.WriteLine(game.Do("click World1/Buy1"));
            o.WriteLine(game.Do("show World1/Obiekt1"));
            o.WriteLine(string.Join("\n", Engine.Errors));
        }
    }
}
