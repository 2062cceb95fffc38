/*
 * Shortcuts that write directly into other components' state, mostly through their static instance
 * fields: adding to posiadanePrestize, money, crystals, game and promo seconds, treats and
 * ileKlik, resetting donut timers, granting cards and stopping the tutorial. Each method stands
 * alone and takes at most one int, so it can be bound to a UnityEvent such as a button's OnClick.
 */
using UnityEngine;

public class add10 : MonoBehaviour {

    /// <summary>
    /// Shown by Uwaga and hidden again by addover9000; it must be assigned in the Inspector, or
    /// SetActive throws when either method runs.
    /// </summary>
    public GameObject uwaga;
    public void add10k()
    {
        GM.instance.posiadanePrestize += 10000;
    }

    public void add100b()
    {
        GM.instance.AddMoney(1000000000);
    }
    public void add100()
    {
        GM.instance.AddCrystals(1000000000);
    }

    public void addSeconds(int amount)
    {
        SaveLoad.instance.gameSeconds += amount;
    }
    public void addPromoSeconds(int amount)
    {
        RemindersController.instance.timePromoLeft += amount;
    }
    public void Daily1()
    {
        DailyLogin.instance.PopUp();
        DailyLogin.instance.TestLogin();
    }
    public void cancelDonut()
    {
        DonutController.instance.currentTimeDonut = 0;
    }
    public void NextDonut()
    {
        // Unity's integer Random.Range excludes the upper bound, so timeDelay becomes 1 to 7.
        DonutController.instance.timeDelay = Random.Range(1, 8);
    }
    public void tap()
    {
        TapController.ileKlik += 1000;
    }
    public void treats(int count)
    {
        PetController.instance.treatsCount += count;
    }

    public void add100m()
    {
        GM.instance.AddMoney(100000000);
    }
    public void add1000000()
    {
        // 10^21 is larger than ulong.MaxValue (about 1.8 × 10^19), so it cannot be written as a
        // numeric literal and is parsed from a string.
        GM.instance.AddMoney(new ScottGarland.BigInteger("1000000000000000000000"));
    }
    public void add100ac()
    {
        GM.instance.AddMoney(1000000000000000L);
    }
    public void add100ad()
    {
        GM.instance.AddMoney(1000000000000000000L);
    }
    public void addover9000()
    {
        // ulong.MaxValue is 18,446,744,073,709,551,615.
        GM.instance.AddMoney(ulong.MaxValue);
        uwaga.SetActive(false);
    }
    public void addKarta()
    {
        // The integer Range excludes 100, so cardIndex is 0 to 99.
        int cardIndex = Random.Range(0, 100);
        KartyController.instance.GetCard(cardIndex);
    }
    public void add12kart()
    {
        KartyController.instance.GetCard(1);
        KartyController.instance.GetCard(25);
        KartyController.instance.GetCard(36);
        KartyController.instance.GetCard(56);
        KartyController.instance.GetCard(67);
        KartyController.instance.GetCard(68);
        KartyController.instance.GetCard(78);
        KartyController.instance.GetCard(79);
        KartyController.instance.GetCard(89);
        KartyController.instance.GetCard(94);
        KartyController.instance.GetCard(95);
        KartyController.instance.GetCard(100);
    }
    public void Uwaga()
    {
        uwaga.SetActive(true);
    }
    public void OffTutorial()
    {
        TutorialScript.instance.tutorial = false;
        TutorialScript.instance.StopTutorial();
    }
}
