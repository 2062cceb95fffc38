/*
 * Holds an empty OnPageChange handler; a page change does nothing here.
 */
using UnityEngine;

public class SnapScript : MonoBehaviour
{
    private void OnPageChange(int page)
    {
    }
}
