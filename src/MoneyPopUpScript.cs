using TMPro;
using UnityEngine;

/// <summary>
/// A pooled label of a critical tap's money. TapController sets the text and shows it; it hides
/// itself after a second, which returns it to the pool.
/// </summary>
public class MoneyPopUpScript : MonoBehaviour
{
    public TextMeshProUGUI moneyText;

    private void OnEnable()
    {
        Invoke("Hide", 1f);
    }

    void Hide()
    {
        gameObject.SetActive(false);
    }

    private void OnDisable()
    {
        // Cancelling keeps a pending hide from cutting short the next showing.
        CancelInvoke();
    }
}
