/*
 * Zeroes static counters on PrestizController, TapController and Obiekt_controll, then has
 * SaveGame change its saved data and restart. The two public methods differ only in calling
 * ClearSavedGame or ResetSavedGame before Restart.
 */
using UnityEngine;

public class Reset : MonoBehaviour
{
    public void ResetScene()
    {
        PrestizController.ilePrestizy = 0.0;
        TapController.ileKlik = 0;
        TapController.ileKasa = 0L;
        Obiekt_controll.IleUlepszen = 0;
        SaveGame.ClearSavedGame();
        SaveGame.Restart();
    }

    public void ResetGame()
    {
        PrestizController.ilePrestizy = 0.0;
        TapController.ileKlik = 0;
        TapController.ileKasa = 0L;
        Obiekt_controll.IleUlepszen = 0;
        SaveGame.ResetSavedGame();
        SaveGame.Restart();
    }

    private void ApplicationExitListener()
    {
        if (Input.GetKeyDown(KeyCode.Space))
        {
            ResetScene();
        }
    }
}
