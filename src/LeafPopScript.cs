/*
 * Hides its object two seconds after each enable; disabling cancels that timer.
 */
using UnityEngine;

class LeafPopScript : MonoBehaviour
{
    void OnEnable()
    {
        Invoke("Destroy", 2f);
    }

    void Destroy()
    {
        gameObject.SetActive(false);
    }

    void OnDisable()
    {
        CancelInvoke();
    }
}
