using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Xunit.Abstractions;

public class CardsTests
{
    private readonly ITestOutputHelper output;
    public CardsTests(ITestOutputHelper output) { this.output = output; }

    [Fact]
    public void Explore()
    {
        using (GameDriver game = GameDriver.NewGame())
        {
            game.Do("click UI/Cheats/TutorialOff");
            game.Do("click UI/Cheats/Cards");
            game.Do("click UI/CardsButton");
            Obiekt_controll b = GM.instance.buildings[0];
            output.WriteLine(game.Do("drag UI/Cards/List/Karta1 UI/Cards/Panel1"));
            output.WriteLine("parent " + Engine.PathOf(Engine.Find("UI/Cards/Panel1/Karta1") ?? new GameObject("none")) + " aktywne " + GM.instance.AktywneKarty[0] + " show " + Engine.Find("UI/Cards/ShowKarta1").GetComponent<Image>().enabled + " " + Engine.Find("UI/Cards/ShowKarta1").GetComponent<Image>().sprite?.name);
            for (int i = 0; i < 70; i++) { Engine.Frame(); if (b.wiecejZlota != 1.5f) output.WriteLine("frame " + i + " w=" + b.wiecejZlota); }
            output.WriteLine("w=" + b.wiecejZlota + " inc " + b.IncomePerSecond + " inuse " + b.moneyInUse);
            output.WriteLine(game.Do("drag UI/Cards/Panel1/Karta1 UI/Cards/List"));
            game.Do("wait 1");
            output.WriteLine("after out w=" + b.wiecejZlota + " aktywne " + GM.instance.AktywneKarty[0] + " show " + Engine.Find("UI/Cards/ShowKarta1").GetComponent<Image>().enabled + " parent " + Engine.Find("UI/Cards/List/Karta1"));
            output.WriteLine(game.Do("drag UI/Cards/List/Karta94 UI/Cards/Panel1"));
            game.Do("wait 1");
            output.WriteLine("cheaper w=" + b.taniejUlepsz + " money w=" + b.wiecejZlota + " in list " + Engine.Find("UI/Cards/List/Karta1") + " show " + Engine.Find("UI/Cards/ShowKarta1").GetComponent<Image>().sprite?.name + " card img " + Engine.Find("UI/Cards/List/Karta1").GetComponent<Image>().sprite?.name);
            output.WriteLine(string.Join("\n", Engine.Errors));
        }
    }
}
