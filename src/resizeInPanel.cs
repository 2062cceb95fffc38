using UnityEngine;

public class resizeInPanel : MonoBehaviour
{
    private void Update()
    {
        // Every frame, every child is forced to this scale; setting z to zero flattens children on
        // that axis.
        if (base.transform.childCount > 0)
        {
            for (int i = 0; i < base.transform.childCount; i++)
            {
                base.transform.GetChild(i).localScale = new Vector3(1.3f, 1.4f, 0f);
            }
        }
    }
}
