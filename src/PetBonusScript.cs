/*
 * Tracks one pet bonus. Each upgrade spends 5 treats into a progress counter. When the counter
 * reaches the current price, the bonus grows by bonusMultiplier, the price grows by
 * priceMultiplier, and the counter restarts. PetController.CheckStats then turns the four bonuses
 * into displayed stats. The script also plays the burst effects and keeps the progress bar and
 * text in step.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

class PetBonusScript : MonoBehaviour
{
    public TextMeshProUGUI priceText;
    public Image progress;
    public GameObject upgradeButton;
    public Image treatIcon;
    public Animator statAnim;
    Animator anim;

    public GameObject particle;
    public GameObject bonusText;

    public AudioSource upgradeSound;

    public GameObject maxed;
    public GameObject notMaxed;

    public bool maxedOut;

    public int petBonusID;

    public float bonus;
    public float bonusMultiplier;

    public int price;
    public int priceMultiplier;
    public int currentPrice;

    public float maxBonus;

    public TextMeshProUGUI progressText;

    public void UpgradeBonus()
    {
        PetController.instance.SubtractTreats(5);
        // Progress moves in steps of 5, so the equality below holds only when price, and each
        // later price, is a multiple of 5; with price 20, the fourth upgrade reaches it.
        currentPrice += 5;

        if(currentPrice == price)
        {
            statAnim.Play(0);
            ParticleBurst();
            upgradeSound.Play();
            bonus += bonusMultiplier;
            price += priceMultiplier;

            CheckIfActive();

            currentPrice = 0;
            PetController.instance.CheckStats();
        }

        ShowProgress();
    }

    public bool CheckIfActive()
    {
        // The limit of 5 treats equals the cost of one upgrade, so a true result always covers the
        // next purchase.
        if (PetController.instance.treatsCount < 5 || maxedOut)
        {
            return false;
        }
        else
        {
            return true;
        }
    }

    public void ParticleBurst()
    {
        anim.Play(0);
        StartCoroutine(Particle());
        StartCoroutine(BonusTextShow());
    }

    IEnumerator BonusTextShow()
    {
        bonusText.SetActive(true);
        yield return new WaitForSeconds(1f);
        bonusText.SetActive(false);
    }

    /// <summary>
    /// BonusTextShow also switches bonusText on and hides it after 1 s; this coroutine hides it
    /// again, together with the particle, at 1.6 s.
    /// </summary>
    IEnumerator Particle()
    {
        bonusText.SetActive(true);
        particle.SetActive(true);
        yield return new WaitForSeconds(1.6f);
        particle.SetActive(false);
        bonusText.SetActive(false);
    }

    public void ShowProgress()
    {
        // The float cast avoids integer division; 15 of 20 fills 0.75 and shows "15/20".
        progress.fillAmount = (float)currentPrice / price;
        progressText.text = currentPrice + "/" + price;
    }

    private void Start()
    {
        // ParticleBurst plays this Animator, so the GameObject needs one and Start must have run
        // first.
        anim = GetComponent<Animator>();
        ShowProgress();
    }
}
