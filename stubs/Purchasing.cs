// Stand-in for UnityEngine.Purchasing (Unity IAP, in-app billing): the store initializes with the configured products but takes no payment; only StandInStore.CompletePurchaseForTest makes a purchase succeed.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Purchasing
{
    public enum ProductType
    {
        Consumable
    }

    public enum PurchaseProcessingResult
    {
        Complete
    }

    public enum PurchaseFailureReason
    {
        ProductUnavailable,
        PaymentDeclined
    }

    public enum InitializationFailureReason
    {
        NoProductsAvailable
    }

    public interface IPurchasingModule
    {
    }

    public interface IExtensionProvider
    {
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(string productId);
    }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs purchaseEvent);
        void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason);
    }

    public class StandardPurchasingModule : IPurchasingModule
    {
        private static readonly StandardPurchasingModule _instance = new StandardPurchasingModule();

        public static StandardPurchasingModule Instance()
        {
            return _instance;
        }
    }

    public class ProductDefinition
    {
        internal ProductDefinition(string id)
        {
            this.id = id;
        }

        public string id { get; }
    }

    /// <summary>The store on this machine has no price list: the price text is empty.</summary>
    public class ProductMetadata
    {
        public string localizedPriceString { get; } = string.Empty;
    }

    public class Product
    {
        internal Product(ProductDefinition definition)
        {
            this.definition = definition;
        }

        public ProductDefinition definition { get; }
        public ProductMetadata metadata { get; } = new ProductMetadata();
    }

    public class ProductCollection
    {
        private readonly List<Product> _products;

        internal ProductCollection(List<Product> products)
        {
            _products = products;
        }

        /// <summary>The product with that id, or null.</summary>
        public Product WithID(string id)
        {
            return _products.FirstOrDefault(p => p.definition.id == id);
        }
    }

    public class PurchaseEventArgs
    {
        internal PurchaseEventArgs(Product purchasedProduct)
        {
            this.purchasedProduct = purchasedProduct;
        }

        public Product purchasedProduct { get; }
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> Products = new List<ProductDefinition>();

        private ConfigurationBuilder()
        {
        }

        public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest)
        {
            return new ConfigurationBuilder();
        }

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            Products.Add(new ProductDefinition(id));
            return this;
        }
    }

    public static class UnityPurchasing
    {
        /// <summary>
        /// Answers at once: OnInitialized with the builder's products, or OnInitializeFailed
        /// (NoProductsAvailable) when it has none. The listener becomes the store's listener.
        /// </summary>
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            if (builder.Products.Count == 0)
            {
                StandInStore.Connect(null, null);
                listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable);
                return;
            }

            var products = new ProductCollection(builder.Products.Select(d => new Product(d)).ToList());
            var controller = new StandInStore.Controller(listener, products);
            StandInStore.Connect(listener, controller);
            listener.OnInitialized(controller, new StandInStore.NoExtensions());
        }
    }

    /// <summary>
    /// The store of this machine, which takes no payment: InitiatePurchase is recorded in
    /// PurchaseAttempts and answered with OnPurchaseFailed(product, PaymentDeclined), or
    /// (null, ProductUnavailable) for an id that was not configured.
    /// </summary>
    public static class StandInStore
    {
        /// <summary>Product ids passed to InitiatePurchase, in order.</summary>
        public static readonly List<string> PurchaseAttempts = new List<string>();

        private static IStoreListener _listener;
        private static IStoreController _controller;

        /// <summary>
        /// Test-only: the purchase of productId succeeds, as when a real store has taken the
        /// payment. The listener's ProcessPurchase gets it, and its answer is returned. Throws
        /// InvalidOperationException before a successful UnityPurchasing.Initialize, and
        /// ArgumentException for a product that was not configured.
        /// </summary>
        public static PurchaseProcessingResult CompletePurchaseForTest(string productId)
        {
            if (_listener == null)
            {
                throw new InvalidOperationException("UnityPurchasing.Initialize has not succeeded");
            }

            Product product = _controller.products.WithID(productId);
            if (product == null)
            {
                throw new ArgumentException("No configured product with id " + productId, nameof(productId));
            }

            return _listener.ProcessPurchase(new PurchaseEventArgs(product));
        }

        internal static void Connect(IStoreListener listener, IStoreController controller)
        {
            _listener = listener;
            _controller = controller;
        }

        internal sealed class NoExtensions : IExtensionProvider
        {
        }

        internal sealed class Controller : IStoreController
        {
            private readonly IStoreListener _listener;

            public Controller(IStoreListener listener, ProductCollection products)
            {
                _listener = listener;
                this.products = products;
            }

            public ProductCollection products { get; }

            public void InitiatePurchase(string productId)
            {
                PurchaseAttempts.Add(productId);
                Product product = products.WithID(productId);
                _listener.OnPurchaseFailed(product,
                    product == null ? PurchaseFailureReason.ProductUnavailable : PurchaseFailureReason.PaymentDeclined);
            }
        }
    }
}
