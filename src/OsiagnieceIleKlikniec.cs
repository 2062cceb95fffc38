/*
 * Shows progress toward a click-count goal and pays 5000 money for each claimed tier. The goal
 * moves from 10 to 50 to 100 clicks, and at 100 a claim does nothing.
 */
using UnityEngine;
using UnityEngine.UI;
using ScottGarland;

public class OsiagnieceIleKlikniec : MonoBehaviour
{
    public Transform Postep;
    public Button Odbierz;

    public float poziomKlik = 10f;

    private void PostepIleKlik(int _ileKlik)
    {

        if (_ileKlik < poziomKlik)
        {
            Odbierz.interactable = false;
            // Progress is only read in OnEnable; for example, 4 clicks against a goal of 10 fills
            // 0.4.
            Postep.GetComponent<Image>().fillAmount = (_ileKlik) / poziomKlik;

        }
        else if (_ileKlik >= poziomKlik)
        {
            Postep.GetComponent<Image>().fillAmount = 1;
            Odbierz.interactable = true;

        }


    }

    public void OdbierzNagrode()
    {
        if (poziomKlik == 10f)
        {
            poziomKlik = 50f;
            Odbierz.interactable = false;
            GM.instance.AddMoney(new BigInteger("5000"));
            Postep.GetComponent<Image>().fillAmount = 0f;
        }
        else if (poziomKlik == 50f)
        {
            poziomKlik = 100f;
            Odbierz.interactable = false;
            GM.instance.AddMoney(new BigInteger("5000"));
            Postep.GetComponent<Image>().fillAmount = 0f;
        }
    }

    private void OnEnable()
    {
        PostepIleKlik(TapController.ileKlik);
    }

}
