/*
 * Lets the player pick a language button. The previous button gets its inactive sprite, the chosen
 * button and the shared Image get the active sprite, and the index is stored in PlayerPrefs under
 * selectedLanguage. Start restores that index, defaulting to 0. The three lists are indexed in
 * parallel, so each must have an entry for every language index.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class JezykController : MonoBehaviour
{
    public List<Sprite> jezykiActive = new List<Sprite>();
    public List<Sprite> jezykiInActive = new List<Sprite>();
    public List<Button> buttons = new List<Button>();
    public GameObject Image;
    private int lastButton;
    private Sprite defaultSprite;

    public void ChangeLanguage(int numer)
    {
        var lastClickedButton = buttons[lastButton].GetComponent<Image>();
        lastClickedButton.sprite = jezykiInActive[lastButton];
        Image.GetComponent<UnityEngine.UI.Image>().sprite = jezykiActive[numer];
        var newButton = buttons[numer].GetComponent<Image>();
        newButton.sprite = jezykiActive[numer];
        lastButton = numer;
        PlayerPrefs.SetInt("selectedLanguage", numer);
    }

    void Start()
    {
        lastButton = PlayerPrefs.GetInt("selectedLanguage", 0);
        var lastClickedButton = buttons[lastButton].GetComponent<Image>();
        lastClickedButton.sprite = jezykiActive[lastButton];
        Image.GetComponent<UnityEngine.UI.Image>().sprite = jezykiActive[lastButton];
    }
}
