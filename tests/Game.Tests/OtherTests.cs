using System;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

public class OtherTests
{
    private readonly ITestOutputHelper output;
    public OtherTests(ITestOutputHelper output) { this.output = output; }

    [Fact]
    public void Scratch()
    {
        using (GameDriver game = GameDriver.NewGame())
        {
            game.Do("wait 12");
            for (int i = 0; i < 5; i++)
            {
                output.WriteLine($"blockRay={GM.instance.blockRay} tutorialTap={GM.instance.taps[0].tutorialTap} klik={TapController.ileKlik}");
                game.Do("tap World1/Tap");
                game.Do("wait 0.1");
            }
            output.WriteLine(string.Join("\n", Engine.Errors));
        }
    }
}
