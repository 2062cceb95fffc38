using System;
using ScottGarland;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

public class EconomyTests
{
    private readonly ITestOutputHelper output;
    public EconomyTests(ITestOutputHelper output) { this.output = output; }
    void P(string s) { output.WriteLine(s); }

    [Fact]
    public void Debug()
    {
        using (GameDriver game = GameDriver.NewGame())
        {
            for (int i = 0; i < 5; i++) { game.Do("tap World1/Tap"); game.Do("wait 0.1"); }
            P("money " + GM.instance.AllMoney + " id " + TutorialScript.instance.tutorialID);
            P(game.Do("click World1/Buy1"));
            P("money " + GM.instance.AllMoney + " id " + TutorialScript.instance.tutorialID);
            for (int i = 0; i < 12; i++) { game.Do("wait 0.5"); P(Time.time + " money " + GM.instance.AllMoney + " mps " + GM.instance.moneyPerSec + " " + game.Text("World1/Obiekt1/Time")); }
            GM.instance.AddMoney(new BigInteger("100000000"));
            for (int i = 0; i < 22; i++) P(game.Do("click World1/Obiekt1/Upgrade"));
            P(game.Do("show World1/Obiekt1"));
            P(game.Do("click World1/Obiekt1/UpgradeMilestone"));
            P(game.Do("show World1/Obiekt1"));
            P(game.Do("wait 2"));
            P("money " + GM.instance.AllMoney + " mps " + GM.instance.moneyPerSec);
            P(game.Do("hold World1/Obiekt1/Upgrade 2"));
            P(game.Do("show World1/Obiekt1"));
            P(game.Do("click UI/Next"));
            P("world " + GM.instance.activeWorld + " swipe " + GM.instance.swipeAble);
            P(game.Do("show World2/Unlock2"));
            GM.instance.AddMoney(new BigInteger("1500000"));
            P(game.Do("wait 1"));
            P(game.Do("show World2/Unlock2"));
            P(game.Do("click World2/Unlock2"));
            P(game.Do("show World2"));
            P(game.Do("show UI/Top"));
            P("tapW2 " + Engine.Find("World2/Tap").activeSelf);
            P(string.Join("\n", Engine.Errors));
        }
    }
}
