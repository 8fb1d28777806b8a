// Stand-in for Unity IAP (UnityEngine.Purchasing; billing: plain stand-in): initializes on a later frame with the products; every purchase answers unpaid unless a test sets UnityPurchasing.TestPurchasesPaid.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable }
    public enum PurchaseProcessingResult { Complete }
    public enum PurchaseFailureReason { PaymentDeclined }
    public enum InitializationFailureReason { }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason);
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
    }

    public interface IExtensionProvider { }

    public class ProductDefinition { public string id, storeSpecificId; }
    public class ProductMetadata { public string localizedPriceString; }

    public class Product
    {
        public ProductDefinition definition;
        public ProductMetadata metadata;
        public bool availableToPurchase;
    }

    public class ProductCollection
    {
        internal readonly List<Product> all = new();
        public Product WithID(string id) => all.FirstOrDefault(p => p.definition.id == id);
    }

    public class PurchaseEventArgs { public Product purchasedProduct; }

    public class StandardPurchasingModule
    {
        public static StandardPurchasingModule Instance() => new StandardPurchasingModule();
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> products = new();
        public static ConfigurationBuilder Instance(StandardPurchasingModule module) => new ConfigurationBuilder();

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            products.Add(new ProductDefinition { id = id, storeSpecificId = id });
            return this;
        }
    }

    public static class UnityPurchasing
    {
        // For tests only: set by a test's own call to have purchases paid (ProcessPurchase) instead of declined.
        public static bool TestPurchasesPaid;

        // The store's catalogue: prices of the products the store sells.
        static readonly Dictionary<string, string> Prices = new()
        {
            ["goldencandy80"] = "$0.99", ["goldencandy400"] = "$3.99", ["goldencandy800"] = "$6.99", ["goldencandy1600"] = "$11.99",
            ["gems80"] = "$0.99", ["gems500"] = "$4.99", ["gems1200"] = "$9.99", ["gems2500"] = "$19.99", ["nomoreads"] = "$2.99"
        };

        /// <summary>
        /// The module is ignored and there is no OnInitializeFailed path; initialization always
        /// succeeds on a later frame, unlike Unity IAP, which reports failure to the listener.
        /// </summary>
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder) => Host.Later(0, () =>
        {
            var controller = new StoreController(listener);
            foreach (var d in builder.products)
                controller.products.all.Add(new Product
                {
                    definition = d,
                    metadata = new ProductMetadata { localizedPriceString = Prices.GetValueOrDefault(d.id) },
                    availableToPurchase = Prices.ContainsKey(d.id)
                });
            listener.OnInitialized(controller, new StoreExtensions());
        });

        class StoreExtensions : IExtensionProvider { }

        class StoreController : IStoreController
        {
            readonly IStoreListener listener;
            public ProductCollection products { get; } = new();
            public StoreController(IStoreListener listener) { this.listener = listener; }

            /// <summary>
            /// Products not available to purchase are still sent to the listener here, and the
            /// value ProcessPurchase returns is ignored.
            /// </summary>
            public void InitiatePurchase(Product product) => Host.Later(0, () =>
            {
                Console.WriteLine("[billing] " + product.definition.id + (TestPurchasesPaid ? " paid" : " declined"));
                if (TestPurchasesPaid) listener.ProcessPurchase(new PurchaseEventArgs { purchasedProduct = product });
                else listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
            });
        }
    }
}
