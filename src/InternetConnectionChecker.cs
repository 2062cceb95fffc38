/*
 * Answers whether the device is online and, while online, saves the last online time and building
 * income through GM. A check first requires LAN or carrier reachability, then starts a Ping and
 * waits up to ten seconds for it to finish. Callers that arrive while a check is running queue
 * their callbacks, and all of them get the same result. Results younger than five seconds are
 * reused without a new check. PeriodicConnectionCheck and CurrentTimeUpdate are two separate loops
 * that both feed _CheckConnection; the periodic one stops after an offline result or when
 * GetNetworkTime returns a default DateTime.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class InternetConnectionChecker : Singleton<InternetConnectionChecker>
{
    public static string pingAddress = "8.8.8.8";
    /// <summary>
    /// Spacing of the periodic loop, in seconds.
    /// </summary>
    private const int _CONNECTION_CHECK_PERIOD_SEC = 10;
    /// <summary>
    /// Results younger than this many seconds are handed back from cache by _CheckConnection.
    /// </summary>
    private const int _CUSTOM_CHECK_PERIOD_SEC = 5;
    /// <summary>
    /// Longest wait for a ping, and also the delay before the first pass of either loop.
    /// </summary>
    private const float _PING_TIMEOUT_SEC = 10;
    
    private bool _periodicCheckIsActive;
    private float _lastCheckTime;
    private bool _lastCheckResult;
    /// <summary>
    /// Forces a real check on the first call, because _lastCheckTime is still 0 at that point.
    /// </summary>
    private bool _isFirstCheck = true;
    /// <summary>
    /// Set while IsConnectedCoroutine runs, so concurrent requests join its callback list instead
    /// of starting a second ping.
    /// </summary>
    private bool _checkingInProgress;

    public bool noConnection;

    /// <summary>
    /// Callbacks waiting for the running check; CompleteWithResult calls them all and then clears
    /// the list.
    /// </summary>
    private readonly List<UnityAction<bool>> _callbacks = new List<UnityAction<bool>>();

    public void StartPeriodicConnectionCheck()
    {
        _periodicCheckIsActive = true;
        StartCoroutine(PeriodicConnectionCheck(_CONNECTION_CHECK_PERIOD_SEC));
    }

    private void StopPeriodicConnectionCheck()
    {
        _periodicCheckIsActive = false;
    }

    public static void CheckConnection(UnityAction<bool> callback)
    {
        Instance._CheckConnection(callback);
    }

    private void _CheckConnection(UnityAction<bool> callback)
    {
        // Example: last check finished at time 20 and this call comes at 23; 3 < 5, so the cached
        // result is returned at once, synchronously.
        if (!_isFirstCheck && Time.time - _lastCheckTime < _CUSTOM_CHECK_PERIOD_SEC)
        {
            callback(_lastCheckResult);
            return;
        }

        AddCallback(callback);

        // A callback queued here gets the result of the check that is already running.
        if (!_checkingInProgress)
        {
            StartCoroutine(IsConnectedCoroutine());
        }
    }

    private void AddCallback(UnityAction<bool> callback)
    {
        _callbacks.Add(callback);
    }


    private IEnumerator PeriodicConnectionCheck(int periodSec)
    {
        yield return new WaitForSeconds(_PING_TIMEOUT_SEC);
        while (_periodicCheckIsActive)
        {
            _CheckConnection(isOnline =>
            {
                if (isOnline)
                {
                    // noConnection is a public flag; while it is true, nothing is saved even when
                    // the device is online.
                    if (!Instance.noConnection)
                    {
                        SaveLastOnlineState();
                    }
                }
                else
                {
                    StopPeriodicConnectionCheck();
                }
            });

            // The next check is issued whether or not the previous one has reported; if it is
            // still running, the new callback joins its queue.
            yield return new WaitForSeconds(periodSec);
        }
    }

    public static void ForceInstantPeriodicCheck()
    {
        Instance._CheckConnection((isOnline) =>
        {
            if (isOnline && !Instance.noConnection)
            {
                Instance.SaveLastOnlineState();
            }
        });
    }

    private void SaveLastOnlineState()
    {
        DateTime networkTime = NetworkTime.GetNetworkTime(true);

        // When GetNetworkTime returns default(DateTime), nothing is saved and the periodic loop is
        // told to stop.
        if (networkTime == default(DateTime))
        {
            StopPeriodicConnectionCheck();
            
            return;
        }

        // Income is saved before the time; both calls go through GM.instance.
        GM.instance.SaveLastOnlineBuildingsIncome();
        GM.instance.SaveLastOnlineTime(networkTime);
    }

    private IEnumerator IsConnectedCoroutine()
    {
        _checkingInProgress = true;
        
        // Without LAN or carrier reachability the result is false at once, and no ping is sent.
        if (!IsNetworkReachable())
        {
            CompleteWithResult(false);

            yield break;
        }
        
        Ping ping = new Ping(pingAddress);
        float pingStartTime = Time.time;
        
        bool timeIsUp = false;
        while (!timeIsUp)
        {
            // Any finished ping counts as online; its round-trip time is not inspected.
            if (ping.isDone)
            {
                CompleteWithResult(true);
                yield break;
            }
            
            // Polled once per frame until the ping is done or ten seconds pass; on timeout the
            // loop exits without waiting another frame.
            timeIsUp = Time.time - pingStartTime >= _PING_TIMEOUT_SEC;
            if (!timeIsUp)
            {
                yield return new WaitForEndOfFrame();
            }
        }
        // Re-reads isDone once after the timeout, so only a ping that finished by then counts as
        // online.
        CompleteWithResult(ping.isDone);
    }

    private static bool IsNetworkReachable()
    {
        return Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork ||
               Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork;
    }

    private void CompleteWithResult(bool result)
    {
        // The timestamp is taken at completion, so the five-second cache counts from when the
        // result arrived, not from when the check began.
        _lastCheckTime = Time.time;
        _lastCheckResult = result;
        _isFirstCheck = false;

        foreach (UnityAction<bool> callback in _callbacks)
        {
            callback(result);
        }

        // Cleared after the loop. A callback that calls _CheckConnection during the loop is served
        // from the fresh cache rather than added to this list.
        _callbacks.Clear();
        // Reset last, so the next uncached request starts a new ping.
        _checkingInProgress = false;
    }

    /// <summary>
    /// A second loop: one check after ten seconds, then one every 60 seconds, skipped while
    /// GM.instance.watchingAd is true. It has no exit of its own.
    /// </summary>
    public IEnumerator CurrentTimeUpdate()
    {
        yield return new WaitForSeconds(_PING_TIMEOUT_SEC);
        ForceInstantPeriodicCheck();
        while (true)
        {
            yield return new WaitForSeconds(60f);
            if (GM.instance.watchingAd == false)
            {
                ForceInstantPeriodicCheck();
            }
        }
    }
}
