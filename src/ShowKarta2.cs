using UnityEngine;
using UnityEngine.UI;

public class ShowKarta2 : MonoBehaviour
{
    public Transform panel2;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if (panel2.transform.childCount > 0)
        {
            GetComponent<Image>().enabled = true;
            // Sprite path is "Images/" plus the card id of the first KartaDane child; reloaded
            // each frame while the panel has children.
            GetComponent<Image>().sprite = Resources.Load<Sprite>("Images/" + panel2.GetComponentInChildren<KartaDane>().id);
        }
        // With no children the image is hidden and keeps its last sprite until a child appears.
        if (panel2.transform.childCount == 0)
        {
            GetComponent<Image>().enabled = false;
        }
    }
}
