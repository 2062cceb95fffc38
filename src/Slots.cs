/*
 * Acts as a drop target for dragged cards. Every frame it applies the bonus of the card it holds
 * to buildings and tap spots, or resets them when it is empty or after a swap. OnDrop only
 * reparents: a held card moves to the dragged card's start parent, this slot becomes the new start
 * parent, and swaped is set. Update then runs CheckObiekt to set earlier targets back to 1 and
 * CheckKarta to reapply, each acting only when this object is named Panel1, Panel2 or Panel3.
 * lastObiekt, lastObiekts and tapObiekts remember which objects received a bonus, so the reset can
 * reach them.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class Slots : MonoBehaviour, IDropHandler
{
    private KartaDane karta;
    public List<GameObject> tapObiekts = new List<GameObject>();
    private GameObject lastObiekt;
    public List<GameObject> lastObiekts = new List<GameObject>();
    private GameObject lastTap;
    private bool last;
    private bool swaped;


    /// <summary>
    /// Only these three card names change buildings. Values are assigned, not multiplied.
    /// </summary>
    void JakaKarta(KartaDane karta, GameObject obiekt)
    {
        switch (karta.name_)
        {
            case "Więcej złota":
                obiekt.GetComponent<Obiekt_controll>().wiecejZlota = karta.multiplier;
                break;
            case "Zwiększona szybkość":
                obiekt.GetComponent<Obiekt_controll>().fasterEarningsFromCardsBonus = karta.multiplier;
                break;
            case "Tańsze ulepszenie":
                obiekt.GetComponent<Obiekt_controll>().taniejUlepsz = karta.multiplier;
                break;
        }
    }

    void CheckKarta(string panel)
    {
        // The first KartaDane in this object or its children; Update calls this only while the
        // slot has a child.
        karta = GetComponentInChildren<KartaDane>();
        if (name == panel)
        {
            foreach (var obiekt in SaveLoad.instance.obiekts)
            {
                // The branches are tried in order for each object. Example: a type B card for
                // world 2 hits only B objects in world 2, and lastObiekt ends on the last of them.
                // A world-0 or type-0 card clears lastObiekt and adds each hit to lastObiekts.
                if (karta.obiektType == obiekt.GetComponent<Obiekt_controll>().obiektType &&
                    karta.world == obiekt.GetComponent<Obiekt_controll>().currentWorld)
                {
                    JakaKarta(karta, obiekt);
                    lastObiekt = obiekt;
                }
                else if (karta.obiektType == obiekt.GetComponent<Obiekt_controll>().obiektType && karta.world == 0)
                {
                    lastObiekt = null;
                    JakaKarta(karta, obiekt);
                    if (!lastObiekts.Contains(obiekt))
                    {
                        lastObiekts.Add(obiekt);
                    }
                }
                else if (karta.world == obiekt.GetComponent<Obiekt_controll>().currentWorld &&
                         karta.obiektType == "0")
                {
                    lastObiekt = null;
                    JakaKarta(karta, obiekt);
                    if (!lastObiekts.Contains(obiekt))
                    {
                        lastObiekts.Add(obiekt);
                    }
                }
                else if (karta.world == 0 && karta.obiektType == "0")
                {
                    lastObiekt = null;
                    JakaKarta(karta, obiekt);
                    if (!lastObiekts.Contains(obiekt))
                    {
                        lastObiekts.Add(obiekt);
                    }
                }
            }

            // Tap spots change only for that exact card name. Children tagged A whose first child
            // is active get the multiplier truncated to an int.
            if (karta.obiektType == "A" || karta.obiektType == "0")
            {
                if (karta.world > 0)
                {
                    // A world-specific card searches the object named "World " plus its number and
                    // relies on that object existing.
                    var currentWorld = GameObject.Find("World " + karta.world);
                    foreach (Transform transform in currentWorld.transform)
                    {
                        if (transform.tag == "A" && transform.GetChild(0).gameObject.activeSelf && karta.name_ == "Więcej złota")
                        {
                            transform.GetComponentInChildren<TapController>().wiecejZlota = (int)karta.multiplier;
                            if (!tapObiekts.Contains(transform.GetChild(0).gameObject))
                            {
                                tapObiekts.Add(transform.GetChild(0).gameObject);
                            }
                        }
                    }
                }
            }

            if (karta.obiektType == "A" || karta.obiektType == "0")
            {
                if (karta.world == 0)
                {
                    lastTap = null;
                    // A world-0 card searches this slot's grandparent instead, and clears lastTap.
                    foreach (Transform transform in gameObject.transform.parent.parent)
                    {
                        if (transform.tag == "A" && transform.GetChild(0).gameObject.activeSelf && karta.name_ == "Więcej złota")
                        {
                            transform.GetComponentInChildren<TapController>().wiecejZlota = (int)karta.multiplier;
                            if (!tapObiekts.Contains(transform.GetChild(0).gameObject))
                            {
                                tapObiekts.Add(transform.GetChild(0).gameObject);
                            }
                        }
                    }
                }
            }
        }

    }

    void CheckObiekt(string panel, int i)
    {
        if (name == panel)
        {
            // Removing a card sets its active-card entry to null and sets the changed objects back
            // to 1, once.
            GM.instance.AktywneKarty[i] = null;
            if (lastObiekt != null)
            {
                lastObiekt.GetComponent<Obiekt_controll>().wiecejZlota = 1;
                lastObiekt.GetComponent<Obiekt_controll>().fasterEarningsFromCardsBonus = 1;
                lastObiekt.GetComponent<Obiekt_controll>().taniejUlepsz = 1;
                lastObiekt = null;
            }
            else if (lastObiekt == null && lastObiekts != null)
            {
                foreach (var obiekt in lastObiekts)
                {
                    obiekt.GetComponent<Obiekt_controll>().wiecejZlota = 1;
                    obiekt.GetComponent<Obiekt_controll>().fasterEarningsFromCardsBonus = 1;
                    obiekt.GetComponent<Obiekt_controll>().taniejUlepsz = 1;
                }

                lastObiekts.Clear();
            }

            // lastTap is only ever set to null in this class, so tap resets always go through
            // tapObiekts.
            if (lastTap != null)
            {
                lastTap.GetComponent<TapController>().wiecejZlota = 1;
            }
            else if (lastTap == null && tapObiekts != null)
            {
                foreach (var tap in tapObiekts)
                {
                    tap.GetComponent<TapController>().wiecejZlota = 1;
                }

                tapObiekts.Clear();
            }
        }
    }

    public void OnDrop(PointerEventData eventData)
    {
        DragHandler dragHandler = eventData.pointerDrag.GetComponent<DragHandler>();
        if (dragHandler != null)
        {
            // Swap: the card already here moves to where the dragged card started; this slot only
            // records itself as startParent.
            if (transform.childCount > 0)
            {
                transform.GetChild(0).SetParent(dragHandler.startParent);
                dragHandler.startParent = transform;
                swaped = true;
            }
            else
            {
                dragHandler.startParent = transform;
            }
        }
    }

    void Update()
    {
        // After a swap, the old targets of every panel are reset before this frame reapplies the
        // held card.
        if (swaped)
        {
            CheckObiekt("Panel1", 0);
            CheckObiekt("Panel2", 1);
            CheckObiekt("Panel3", 2);
            swaped = false;
        }

        if (transform.childCount > 0)
        {
            // Forces the held card to unit x and y scale, with z set to 0.
            transform.GetChild(0).localScale = new Vector3(1f, 1f, 0f);
            CheckKarta("Panel1");
            CheckKarta("Panel2");
            CheckKarta("Panel3");
        }

        // An empty slot resets every frame. After the first reset clears the lists, later frames
        // only set AktywneKarty[i] to null again.
        if (transform.childCount <= 0)
        {
            CheckObiekt("Panel1", 0);
            CheckObiekt("Panel2", 1);
            CheckObiekt("Panel3", 2);
        }
    }
}
