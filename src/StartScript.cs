/*
 * Start-scene controller: sets 60 fps, keeps the screen awake, reads whether an earlier launch was
 * recorded, and passes that to GooglePlayInit. On later launches it polls every 0.1 s and loads
 * Loading once connect is hidden. On a first launch, only LoadScene, which also records the
 * launch, moves on.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Serialization;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class StartScript : MonoBehaviour
{
    public GameObject text;
    public GameObject connect;
    private bool _notFirstGameLaunch;

    public void LoadScene()
    {
        PlayerPrefs.SetInt("NotFirstGameLaunch", 1);
        SceneManager.LoadScene("Loading");
    }

    public void Quit()
    {
        Application.Quit();
    }

    void Awake()
    {
        // The coroutine runs at once up to its first check, while _notFirstGameLaunch is still
        // false, so it always waits 0.1 s before acting.
        StartCoroutine(LoadSceneAutomatic());
        Application.targetFrameRate = 60;
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        _notFirstGameLaunch = PlayerPrefs.HasKey("NotFirstGameLaunch");
        GooglePlayInit.Instance.notFirstTime = _notFirstGameLaunch;
    }

    void Start()
    {
        text.GetComponent<Text>().text = Screen.currentResolution.ToString();
    }

    private IEnumerator LoadSceneAutomatic()
    {
        while (true)
        {
            if (_notFirstGameLaunch && !connect.activeSelf)
            {
                SceneManager.LoadScene("Loading");
                yield break;
            }
            yield return new WaitForSeconds(0.1f);
        }
    }


}
