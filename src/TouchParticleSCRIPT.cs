/*
 * Deactivates the object 0.8 seconds after each enable, cancelling the pending call if it is
 * disabled sooner.
 */
using UnityEngine;

public class TouchParticleSCRIPT : MonoBehaviour
{
    private void OnEnable()
    {
        Invoke("Destroy", 0.8f);
    }

    private void Destroy()
    {
        this.gameObject.SetActive(false);
    }

    private void OnDisable()
    {
        CancelInvoke();
    }
}
