/*
 * Buying a treat plays the attached Animator's first state, adds amount treats to the pet, deducts
 * price crystals, logs an analytics event, then has the pet controller recheck.
 */
using UnityEngine;
using UnityEngine.UI;

class BuyTreatsScript : MonoBehaviour
{
    public int amount;
    public int price;
    public Button buy;

    private Animator anim;

    // Start is called before the first frame update
    void Start()
    {
        anim = GetComponent<Animator>();
    }

    public void BuyTreat()
    {
        anim.Play(0);
        PetController.instance.AddTreats(amount);
        GM.instance.SubtractCrystals(price);
        AnalyticsController.TreatEvent(amount);
        PetController.instance.CheckIfActiveTreatBuy();
    }
}
