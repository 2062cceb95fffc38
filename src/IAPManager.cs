using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// In-app purchases of crystals through Unity IAP. The products are the crystal shop's
/// GameProducts: each ProductId is a consumable that gives its Count crystals once paid.
/// </summary>
public class IAPManager : MonoBehaviour, IStoreListener
{
    public static IAPManager Instance { get; private set; }
    public List<GameProduct> products = new List<GameProduct>();

    private IStoreController storeController;

    void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// Started in Start, so the GameProducts listen for updateProductsPrices by then.
    /// </summary>
    void Start()
    {
        ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        foreach (GameProduct product in products)
        {
            builder.AddProduct(product.ProductId, ProductType.Consumable);
        }
        UnityPurchasing.Initialize(this, builder);
    }

    public void Buy(string productId)
    {
        if (storeController == null)
        {
            Debug.Log("IAP: store not initialized, cannot buy " + productId);
            return;
        }
        storeController.InitiatePurchase(productId);
    }

    /// <summary>
    /// The store's localized price, or an empty string before the store answered or for an
    /// unknown id.
    /// </summary>
    public string GetPriceByProductId(string productId)
    {
        if (storeController == null)
        {
            return string.Empty;
        }
        Product product = storeController.products.WithID(productId);
        if (product == null)
        {
            return string.Empty;
        }
        return product.metadata.localizedPriceString;
    }

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        storeController = controller;
        EventManager.TriggerEvent(EventName.UPDATE_PRODUCTS_PRICES);
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Debug.Log("IAP: initialization failed: " + error);
    }

    /// <summary>
    /// A paid purchase gives the product's crystals.
    /// </summary>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs purchaseEvent)
    {
        string productId = purchaseEvent.purchasedProduct.definition.id;
        foreach (GameProduct product in products)
        {
            if (product.ProductId == productId)
            {
                GM.instance.AddCrystals(product.Count);
                break;
            }
        }
        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        Debug.Log("IAP: purchase of " + (product == null ? "?" : product.definition.id) + " failed: " + failureReason);
    }
}
