using UnityEngine;
using Xunit;
using Xunit.Abstractions;

public class PetTests
{
    private readonly ITestOutputHelper output;
    public PetTests(ITestOutputHelper output) { this.output = output; }

    [Fact]
    public void Debug()
    {
        using (GameDriver game = GameDriver.NewGame())
        {
            PetController pet = PetController.instance;
            pet.treatsCount = 50;
            game.Do("tap UI/PetButton");
            game.Do("wait 1");
            GameObject up = Engine.Find("UI/PetWindow/Bonuses/TapMoney/Upgrade");
            PetBonusButtonScript b = up.GetComponent<PetBonusButtonScript>();
            output.WriteLine($"window {pet.petActiveWindow} inactive {b.inactive} layer {up.layer} enabled {b.enabled} active {up.activeInHierarchy}");
            output.WriteLine(game.Do("hold UI/PetWindow/Bonuses/TapMoney/Upgrade 1"));
            output.WriteLine($"treats {pet.treatsCount} {pet.petBonuses[3].currentPrice}");
            foreach (string e in Engine.Errors) output.WriteLine(e);
        }
    }
}
