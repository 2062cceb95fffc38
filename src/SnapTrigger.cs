/*
 * Highlights a crate whose collider enters this trigger. An object named Skrzyneczka, with its
 * active visual shown and its inactive one hidden, is marked active, scaled to 1.2 and sent Idle,
 * and its id and individualID become SkrzynieController's current crate. On exit it returns to
 * scale 1.1 and is marked inactive.
 */
using UnityEngine;

public class SnapTrigger : MonoBehaviour
{
    private void OnTriggerEnter2D(Collider2D col)
    {
        if (col.name == "Skrzyneczka")
        {
            SkrzynkaTap skrzynka = col.GetComponent<SkrzynkaTap>();
            if (skrzynka.skrzynkaActive.activeSelf && !skrzynka.skrzynkaInactive.activeSelf)
            {
                skrzynka.anim.SetTrigger("Idle");

                SkrzynieController.instance.currentTypeSkrzynka = skrzynka.id;
                SkrzynieController.instance.individualCrate = skrzynka.individualID;
                skrzynka.active = true;
                skrzynka.anim.gameObject.transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
            }
        }
    }

    private void OnTriggerExit2D(Collider2D col)
    {
        if (col.name == "Skrzyneczka")
        {
            SkrzynkaTap skrzynka = col.GetComponent<SkrzynkaTap>();
            if (skrzynka.skrzynkaActive.activeSelf && !skrzynka.skrzynkaInactive.activeSelf)
            {
                skrzynka.active = false;
                skrzynka.anim.gameObject.transform.localScale = new Vector3(1.1f, 1.1f, 1.1f);
            }

            // Runs even when the visual check above fails; with no taps left, Idle is cleared and
            // Reset fired.
            if (skrzynka.liczbaTap <= 0)
            {
                skrzynka.anim.ResetTrigger("Idle");
                skrzynka.anim.SetTrigger("Reset");
            }
        }
    }
}
