using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Xunit.Abstractions;

public class PetDbgTmp
{
    private readonly ITestOutputHelper output;
    public PetDbgTmp(ITestOutputHelper output) { this.output = output; }

    [Fact]
    public void Dbg()
    {
        using (GameDriver game = GameDriver.NewGame())
        {
            for (int i = 0; i < 40 && GM.instance.AllMoney < 5; i++) game.Do("tap World1/Tap");
            game.Do("click World1/Buy1");
            game.Do("wait 10");
            game.Do("click World1/Obiekt1/Upgrade");
            game.Do("click World1/Obiekt1/Upgrade");
            game.Do("wait 20");
            output.WriteLine("exists " + SaveLoad.instance.SaveGameFileExists());
            game.Do("click UI/Reset/ResetScene");
            game.Do("wait 8");
            output.WriteLine($"scene {SceneManager.GetActiveScene().name} kasa {GM.instance.zarobionaKasa}");
            using (GameDriver again = new GameDriver(game.SaveFolder))
            {
                again.Do("wait 3");
                output.WriteLine($"scene {SceneManager.GetActiveScene().name}");
                again.Do("click Start/Play");
                again.Do("wait 3");
                output.WriteLine($"scene {SceneManager.GetActiveScene().name} kasa {GM.instance.zarobionaKasa}");
            }
        }
    }
}
