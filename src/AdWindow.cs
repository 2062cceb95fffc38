using UnityEngine;

/// <summary>
/// The windows shown around a rewarded ad: adWindowFirst while the ad is about to be loaded (its
/// cancel button calls Cancel), then adWindowWaitingForAd until the ad ends. The caller shows
/// them and reads canceled; both close when AdManager reports the ad's end.
/// </summary>
public class AdWindow : MonoBehaviour
{
    public static AdWindow instance { get; private set; }
    public GameObject adWindowFirst;
    public GameObject adWindowWaitingForAd;
    public bool canceled;

    private bool firstWindowShown;

    void Awake()
    {
        instance = this;
    }

    private void OnEnable()
    {
        EventManager.AddListener(EventName.CLOSE_ALL_WAITING_FOR_EVENT_POPUPS, CloseAll);
    }

    private void OnDisable()
    {
        EventManager.RemoveListener(EventName.CLOSE_ALL_WAITING_FOR_EVENT_POPUPS, CloseAll);
    }

    /// <summary>
    /// Each new showing of the first window starts not canceled.
    /// </summary>
    void Update()
    {
        if (adWindowFirst.activeSelf && !firstWindowShown)
        {
            canceled = false;
        }
        firstWindowShown = adWindowFirst.activeSelf;
    }

    public void Cancel()
    {
        canceled = true;
        adWindowFirst.SetActive(false);
        GM.instance.watchingAd = false;
    }

    void CloseAll()
    {
        adWindowFirst.SetActive(false);
        adWindowWaitingForAd.SetActive(false);
    }
}
