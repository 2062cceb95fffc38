/*
 * Shows a donut holder for at most 30 one-second checks, then hides it and returns its first
 * child, the donut, to DonutController's donutParent.
 */
using System.Collections;
using UnityEngine;

class DonutHolderScript : MonoBehaviour
{
    private void OnEnable()
    {
        StartCoroutine(ShowTime());
    }

    IEnumerator ShowTime()
    {
        int delay = 30;

        while(delay > 0)
        {
            yield return new WaitForSeconds(1);
            delay--;

            if(DonutController.instance.donutOpen)
            {
                gameObject.SetActive(false);
                gameObject.transform.GetChild(0).SetParent(DonutController.instance.donutParent, false);
                break;
            }
        }

        // On timeout the donut was never opened, so a new delay is drawn and donutOnScreen is
        // cleared to let the spawn countdown resume.
        if(!DonutController.instance.donutOpen)
        {
            gameObject.SetActive(false);
            gameObject.transform.GetChild(0).SetParent(DonutController.instance.donutParent, false);
            DonutController.instance.CountDelayDonut();
            DonutController.instance.donutOnScreen = false;
        }
    }
}
