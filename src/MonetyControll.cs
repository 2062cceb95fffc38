using UnityEngine;

/// <summary>
/// The crystal shop window. It is opened by the crystals button and the crystal promo, and closed
/// by its close button or when a product is bought.
/// </summary>
public class MonetyControll : MonoBehaviour
{
    public static MonetyControll Instance { get; private set; }
    public Animator anim;
    public Animator blur;

    void Awake()
    {
        Instance = this;
    }

    public void PopUp()
    {
        GM.instance.blockRay = true;
        GM.instance.swipeAble = false;
        anim.SetTrigger("PopUp");
        blur.gameObject.SetActive(true);
        blur.SetTrigger("PopUp");
    }

    public void Hide()
    {
        GM.instance.blockRay = false;
        GM.instance.swipeAble = true;
        anim.SetTrigger("Hide");
        blur.SetTrigger("Hide");
        blur.gameObject.SetActive(false);
    }
}
