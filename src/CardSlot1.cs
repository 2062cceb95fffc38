using UnityEngine;
using UnityEngine.UI;

public class CardSlot1 : MonoBehaviour
{
    public static CardSlot1 instance { get; private set; }
    public bool cardOn;
    private Image ikona;
    public GameObject card;

    // Use this for initialization
    void Start ()
    {
        ikona = GetComponent<Image>();
    }
	
	// Update is called once per frame
	void Update ()
    {
        ikona.sprite = GM.instance.cardsIcons[card.GetComponent<KartaDane>().id];
    }
}
