using ScottGarland;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Xunit.Abstractions;
public class ProbeSaveTmp
{
    private readonly ITestOutputHelper o;
    public ProbeSaveTmp(ITestOutputHelper o) { this.o = o; }
    [Fact]
    public void Probe()
    {
        using (GameDriver game = GameDriver.NewGame())
        {
            GM.instance.AddMoney(new BigInteger(1500000));
            game.Do("wait 25");
            o.WriteLine("exists " + SaveLoad.instance.SaveGameFileExists());
            game.Do("click UI/Reset/ResetScene");
            game.Do("wait 8");
            o.WriteLine("exists after reset " + SaveGameFileExistsSafe() + " money " + GM.instance.AllMoney);
            using (GameDriver again = new GameDriver(game.SaveFolder))
            {
                again.Do("wait 3");
                o.WriteLine(SceneManager.GetActiveScene().name);
                again.Do("click Start/Play");
                again.Do("wait 3");
                o.WriteLine(SceneManager.GetActiveScene().name + " money " + GM.instance.AllMoney + " life " + GM.instance.zarobionaKasa);
            }
        }
    }
    static string SaveGameFileExistsSafe() { return SaveGame.SaveGameExists() + "/" + SaveLoad.instance.SaveGameFileExists(); }
}
