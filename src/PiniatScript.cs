/*
 * Shows a piniat slot as active with its hour label half a second after Start if it is bought or
 * its id is -1, and as inactive otherwise.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class PiniatScript : MonoBehaviour
{
    public int id;
    public Image activeIcon;
    public Image inactiveIcon;
    public TextMeshProUGUI hour;
    public bool bought;


    private void InitializePiniat()
    {
        // id -1 shows active whatever bought holds.
        if (id == -1 || bought)
        {
            activeIcon.gameObject.SetActive(true);
            inactiveIcon.gameObject.SetActive(false);
            hour.gameObject.SetActive(true);
        }
        else
        {
            activeIcon.gameObject.SetActive(false);
            inactiveIcon.gameObject.SetActive(true);
            hour.gameObject.SetActive(false);
        }
    }
    private void Start()
    {
        Invoke("InitializePiniat", 0.5f);
    }
}
