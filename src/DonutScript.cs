/*
 * Makes a donut tappable: each frame its box collider goes to the inherited touch check, and a
 * first touch activates the donut unless GM blocks rays.
 */
using UnityEngine;

class DonutScript : TouchController {

    public int donutID;
    BoxCollider2D box;
    [HideInInspector]
    public Sprite icon;
    public float donutNormalBonus, donutNormalTimeBonus, donutBoostedBonus, donutBoostedTimeBonus;
    public string donutNormalBonusText, donutBoostedBonusText;

    void Start()
    {
        box = GetComponent<BoxCollider2D>();
    }

    void Update()
    {
        TouchInput(box);
    }

    void OnFirstTouchBegan()
    {
        if (!GM.instance.blockRay)
        {
            // ID 7 takes the crystal-donut path; every other ID uses normal activation.
            if (donutID == 7)
                DonutController.instance.GetCrystalDonut();
            else
                DonutController.instance.ActivateDonut();

            // Logged for both paths, never while rays are blocked.
            AnalyticsController.DonutEvent();
        }
    }


}
