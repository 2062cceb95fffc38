/*
 * Toggles an Animator between its PopUp and Hide triggers on each call, starting with PopUp.
 */
using UnityEngine;

public class ListaController : MonoBehaviour
{
    public Animator animate;
    private bool pop;

    /// <summary>
    /// pop records which trigger was sent last.
    /// </summary>
    public void PopAndHide()
    {
        if (!pop)
        {
            animate.SetTrigger("PopUp");
            pop = true;
        }
        else if (pop)
        {
            animate.SetTrigger("Hide");
            pop = false;
        }
    }

    // Use this for initialization
    void Start()
    {
        pop = false;
    }
}
