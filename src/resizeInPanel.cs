/*
 * Every frame sets each child of this object to a fixed scale of 1.3 by 1.4, with zero z scale.
 */
using UnityEngine;

public class resizeInPanel : MonoBehaviour
{
    private void Update()
    {
        if (transform.childCount > 0)
        {
            for (int i = 0; i < transform.childCount; i++)
            {
                transform.GetChild(i).localScale = new Vector3(1.3f, 1.4f, 0f);
            }
        }
    }
}
