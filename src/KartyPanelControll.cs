using UnityEngine;

/// <summary>
/// The cards panel window: PopUp for the cards button, Hide for its close button. tutorialCard is set
/// by TutorialScript while the tutorial runs; opening the panel then moves the cards step on.
/// </summary>
public class KartyPanelControll : MonoBehaviour
{
    public bool tutorialCard = false;
    public GameObject blur;
    private Animator anim;

    void Start()
    {
        anim = GetComponent<Animator>();
    }

    void MakeInvisible()
    {
        GetComponent<Canvas>().enabled = false;
    }

    public void PopUp()
    {
        CancelInvoke(nameof(MakeInvisible));
        KartyController.instance.opened = true;
        GM.instance.blockRay = true;
        GM.instance.swipeAble = false;
        GetComponent<Canvas>().enabled = true;
        anim.SetTrigger("PopUp");
        blur.SetActive(true);
        blur.GetComponent<Animator>().SetTrigger("PopUp");
        if (!OpenCards.firstPanelOpen)
        {
            OpenCards.firstPanelOpen = true;
            AnalyticsController.CardsPanelEvent();
        }
        if (tutorialCard)
        {
            EventManager.TriggerEvent("showTutorial6b");
        }
    }

    /// <summary>
    /// Closing drops a card or slot left selected and applies the slotted cards at once.
    /// </summary>
    public void Hide()
    {
        KartyController karty = KartyController.instance;
        karty.opened = false;
        if (karty.selectedCard != null)
        {
            karty.selectedCard.GetComponent<TouchDrag>().selected = false;
            karty.selectedCard = null;
        }
        if (karty.selectedSlot != -1)
        {
            karty.Slots[karty.selectedSlot].GetComponent<SlotController>().ramka.SetActive(false);
            karty.selectedSlot = -1;
        }
        karty.UpdateCards();
        GM.instance.blockRay = false;
        GM.instance.swipeAble = true;
        anim.SetTrigger("Hide");
        blur.GetComponent<Animator>().SetTrigger("Hide");
        blur.SetActive(false);
        Invoke(nameof(MakeInvisible), 0.5f);
    }
}
