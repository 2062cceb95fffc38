using ScottGarland;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;
public class ProbeEconomyTmp
{
    private readonly ITestOutputHelper output;
    public ProbeEconomyTmp(ITestOutputHelper output) { this.output = output; }
    [Fact]
    public void Crit()
    {
        using (GameDriver game = GameDriver.NewGame())
        {
            DonutController.instance.higherChanceforCritTaps = 50;
            game.Do("tap World1/Tap");
            UnityEngine.UI.Button b = Engine.Find("World1/Buy1").GetComponent<UnityEngine.UI.Button>();
            output.WriteLine("money " + GM.instance.AllMoney + " inter " + b.interactable + " id " + TutorialScript.instance.tutorialID);
            game.Do("wait 0.1");
            output.WriteLine("money " + GM.instance.AllMoney + " inter " + b.interactable + " id " + TutorialScript.instance.tutorialID);
            output.WriteLine(game.Do("click World1/Buy1"));
        }
    }
}
