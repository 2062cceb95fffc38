/*
 * Store entry for one product id. It shows the price from IAPManager and a fixed count, refreshes
 * the price on the updateProductsPrices event while enabled, and starts the purchase on Buy.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class GameProduct : MonoBehaviour
{
    public string ProductId;
    public TextMeshProUGUI PriceLabel;
    public TextMeshProUGUI CountLabel;
    public int Count;

    private void Start()
    {
        UpdatePrice();
        UpdateCount();
    }

    private void OnEnable()
    {
        EventManager.AddListener("updateProductsPrices", UpdatePrice);
    }

    private void OnDisable() 
    {
        EventManager.RemoveListener("updateProductsPrices", UpdatePrice);
    }

    public void Buy()
    {
        // Logs the bonus crystal purchase event while BonusController reports opened, else the
        // plain crystal one, before handing off to IAPManager and hiding MonetyControll.
        if (BonusController.instance.opened)
        {
            AnalyticsController.BonusCrystalsBuyEvent();
        }
        else
        {
            AnalyticsController.CrystalsBuyEvent();
        }
        
        IAPManager.Instance.Buy(ProductId);
        MonetyControll.Instance.Hide();
    }

    private void UpdatePrice()
    {
        PriceLabel.text = IAPManager.Instance.GetPriceByProductId(ProductId);
    }

    private void UpdateCount()
    {
        CountLabel.text = Count.ToString();
    }
}
