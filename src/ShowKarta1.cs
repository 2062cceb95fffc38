using UnityEngine;
using UnityEngine.UI;

public class ShowKarta1 : MonoBehaviour
{
    public Transform panel1;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if (panel1.transform.childCount > 0)
        {
            GetComponent<Image>().enabled = true;
            // Reloads the sprite every frame, named by the id of the first KartaDane under the
            // panel; a child without KartaDane throws here.
            GetComponent<Image>().sprite = Resources.Load<Sprite>("Images/" + panel1.GetComponentInChildren<KartaDane>().id);
        }
        // Checked separately from the branch above, so an empty panel hides the image in the same
        // frame.
        if (panel1.transform.childCount == 0)
        {
            GetComponent<Image>().enabled = false;
        }
    }
}
