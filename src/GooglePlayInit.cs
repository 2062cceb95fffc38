using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;
using UnityEngine.Advertisements;

/// <summary>
/// Retries sign-in after a 10-second wait following a failed attempt.
/// </summary>
public class GooglePlayInit : Singleton<GooglePlayInit>
{
    private float _signInAttemptsTimeout = 10f;
    public Button start;
    public GameObject connect;
    public Text debugConnection;
    private bool _waitingToSignIn;
    private float _lastSignInAttempt;
    private bool _secondTry = false;
    public GameObject noConnectionWindow;
    public bool notFirstTime;

    // Start is called before the first frame update
    void Start()
    {
        SignIn();
    }

    /// <summary>
    /// The no-connection window appears only on the first launch, two seconds after this coroutine
    /// starts, and only while the Start scene that holds it is still loaded.
    /// </summary>
    private IEnumerator NoConnection()
    {
        yield return new WaitForSeconds(2f);
        if (!notFirstTime && noConnectionWindow != null)
        {
            noConnectionWindow.SetActive(true);
        }
    }

    private void SignIn()
    {
        Social.localUser.Authenticate(success =>
        {
            if (success)
            {
                return;
            }
            TryToSignInLater();
            // Only the first failure may show the no-connection window.
            if (!_secondTry)
            {
                _secondTry = true;
                StartCoroutine(NoConnection());
            }
        });
    }

    private void TryToSignInLater()
    {
        // Update measures the wait from this time.
        _lastSignInAttempt = Time.time;
        _waitingToSignIn = true;
    }


    public void ShowLeaderboardUI()
    {
        Social.ShowLeaderboardUI();
    }

    // Update is called once per frame
    private void Update()
    {
        if (!_waitingToSignIn)
        {
            return;
        }

        // Waits until the full timeout has passed since the last attempt.
        if (Time.time - _lastSignInAttempt < _signInAttemptsTimeout)
        {
            return;
        }


        // The flag is cleared before SignIn, so a new failure has to call TryToSignInLater again.
        _waitingToSignIn = false;

        SignIn();
    }
}
