using UnityEngine;
using UnityEngine.UI;

public class ShowKarta3 : MonoBehaviour
{
    public Transform panel3;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if (panel3.transform.childCount > 0)
        {
            GetComponent<Image>().enabled = true;
            // The child must carry KartaDane, or the id lookup throws; the sprite is fetched again
            // every frame.
            GetComponent<Image>().sprite = Resources.Load<Sprite>("Images/" + panel3.GetComponentInChildren<KartaDane>().id);
        }
        // An empty panel disables the image rather than clearing the sprite.
        if (panel3.transform.childCount == 0)
        {
            GetComponent<Image>().enabled = false;
        }
    }
}
