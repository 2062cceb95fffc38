using System;
using UnityEngine;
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
            for (int i = 0; i < 8; i++) game.Do("tap World1/Tap");
            output.WriteLine("money " + GM.instance.AllMoney + " block " + GM.instance.blockRay + " tt " + GM.instance.Tapowania[0].GetComponent<TapController>().tutorialTap + " " + string.Join("\n", Engine.Errors));
            output.WriteLine(game.Do("click World1/Buy1"));
            game.Do("wait 3");
            output.WriteLine(game.Do("show World1/Obiekt1"));
            KartyController.instance.GetCard(0);
            KartyController.instance.GetCard(15);
            output.WriteLine(game.Do("click UI/CardsButton"));
            output.WriteLine(game.Do("show UI/Cards"));
            output.WriteLine(game.Do("click World1/Buy1"));
            game.Do("wait 2");
            output.WriteLine("income before " + GM.instance.buildings[0].moneyInUse + " w=" + GM.instance.buildings[0].wiecejZlota);
            output.WriteLine(game.Do("tap UI/Cards/List/Karta0"));
            output.WriteLine(game.Do("tap UI/Cards/Slot1"));
            output.WriteLine(game.Do("show UI/Cards"));
            game.Do("wait 2");
            output.WriteLine(game.Do("show World1/Obiekt1"));
            output.WriteLine("income after " + GM.instance.buildings[0].moneyInUse + " w=" + GM.instance.buildings[0].wiecejZlota + " ids " + KartyController.instance.cardIdInSlot1);
            output.WriteLine(game.Do("tap UI/Cards/List/Karta15"));
            output.WriteLine(game.Do("tap UI/Cards/Slot2"));
            game.Do("wait 2");
            foreach (GameObject s in KartyController.instance.Slots) output.WriteLine(s.name + " " + string.Join(",", s.GetComponent<SlotController>().moreTapMoneyMultiplier) + " card " + KartyController.instance.cardsInSlots[s.GetComponent<SlotController>().slotID]);
            for (int i = 0; i < 5; i++) output.WriteLine("tap " + i + " id " + GM.instance.Tapowania[i].GetComponent<TapController>().ID + " wiecejZlota=" + GM.instance.Tapowania[i].GetComponent<TapController>().wiecejZlota);
            output.WriteLine(string.Join("\n", Engine.Errors));
        }
    }
}
