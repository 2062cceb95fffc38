/*
 * Destroys this particle object four seconds after it is enabled, if the unlock object's
 * odblokowane is set.
 */
using UnityEngine;
using UnityEngine.UI;

public class UnlockParticlesScript : MonoBehaviour
{
    public GameObject unlock;

    private void OnEnable() {
        if (unlock.GetComponent<Odblokuj>().odblokowane) {
            Invoke("Kill", 4F);
        }
    }

    private void Kill() {
        Destroy(gameObject);
    }
}
