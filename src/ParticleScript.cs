/*
 * Deactivates the object one second after each enable; disabling cancels the pending call.
 */
using UnityEngine;

public class ParticleScript : MonoBehaviour
{
    private void OnEnable()
    {
        Invoke("Destroy", 1f);
    }

    void Destroy()
    {
        gameObject.SetActive(false);
    }

    private void OnDisable()
    {
        CancelInvoke();
    }

}
