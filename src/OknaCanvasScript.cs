/*
 * Shows a Canvas at once and hides it half a second later through Invoke.
 */
using UnityEngine;

public class OknaCanvasScript : MonoBehaviour
{
    void MakeInvisible()
    {
        GetComponent<Canvas>().enabled = false;
    }
    public void Visible()
    {
        GetComponent<Canvas>().enabled = true;
    }
    public void Invisible()
    {
        Invoke("MakeInvisible", 0.5f);
    }
}
