// Stand-in for Unity IAP (UnityEngine.Purchasing): a billing stand-in that answers at once.
// Initialize answers OnInitialized with every product the builder added, available, without a
// receipt and priced StoreStandIn.price (OnInitializeFailed(NoProductsAvailable) if there is none).
// InitiatePurchase answers OnPurchaseFailed(PaymentDeclined), unless StoreStandIn.purchasesSucceed
// (set only by tests) is true: then the product gets a receipt and ProcessPurchase is called.
// Apple's RestoreTransactions finds nothing new and answers true.
using System;
using System.Collections.Generic;
using UnityEngine.Purchasing.Extension;

namespace UnityEngine.Purchasing.Extension
{
    public interface IPurchasingModule
    {
    }

    public interface IStoreExtension
    {
    }

    public interface IStoreConfiguration
    {
    }
}

namespace UnityEngine.Purchasing
{
    public static class StoreStandIn
    {
        public const string price = "$0.99";
        public static bool purchasesSucceed;
    }

    public enum ProductType
    {
        NonConsumable
    }

    public enum InitializationFailureReason
    {
        NoProductsAvailable
    }

    public enum PurchaseFailureReason
    {
        UserCancelled,
        PaymentDeclined
    }

    public enum PurchaseProcessingResult
    {
        Complete
    }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        void OnPurchaseFailed(Product i, PurchaseFailureReason p);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
    }

    public interface IExtensionProvider
    {
        T GetExtension<T>() where T : IStoreExtension;
    }

    public interface IAppleExtensions : IStoreExtension
    {
        void RestoreTransactions(Action<bool> callback);
    }

    public interface IAmazonExtensions : IStoreExtension
    {
        string amazonUserId { get; }
    }

    public interface IAmazonConfiguration : IStoreConfiguration
    {
        void WriteSandboxJSON(HashSet<ProductDefinition> products);
    }

    public class ProductDefinition
    {
        public ProductDefinition(string id, ProductType type)
        {
            this.id = id;
            this.type = type;
        }

        public string id { get; }
        public ProductType type { get; }
    }

    public class ProductMetadata
    {
        internal ProductMetadata(string localizedPriceString)
        {
            this.localizedPriceString = localizedPriceString;
        }

        public string localizedPriceString { get; }
    }

    public class Product
    {
        internal string receipt;

        internal Product(ProductDefinition definition)
        {
            this.definition = definition;
            metadata = new ProductMetadata(StoreStandIn.price);
        }

        public ProductDefinition definition { get; }
        public ProductMetadata metadata { get; }
        public bool availableToPurchase => true;
        public bool hasReceipt => !string.IsNullOrEmpty(receipt);
    }

    public class ProductCollection
    {
        private readonly List<Product> all = new List<Product>();

        internal ProductCollection(IEnumerable<ProductDefinition> definitions)
        {
            foreach (ProductDefinition definition in definitions)
            {
                all.Add(new Product(definition));
            }
        }

        public Product WithID(string id)
        {
            return all.Find(p => p.definition.id == id);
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

    public class StandardPurchasingModule : IPurchasingModule
    {
        private StandardPurchasingModule()
        {
        }

        public static StandardPurchasingModule Instance()
        {
            return new StandardPurchasingModule();
        }
    }

    public class ConfigurationBuilder
    {
        private ConfigurationBuilder()
        {
        }

        public HashSet<ProductDefinition> products { get; } = new HashSet<ProductDefinition>();

        /// <summary>
        /// Both module arguments are ignored and every builder starts empty, whereas in Unity IAP
        /// the module decides which store serves the products.
        /// </summary>
        public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest)
        {
            return new ConfigurationBuilder();
        }

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            products.Add(new ProductDefinition(id, type));
            return this;
        }

        public T Configure<T>() where T : IStoreConfiguration
        {
            return (T)(object)new StandInExtensions();
        }
    }

    public static class UnityPurchasing
    {
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            if (builder.products.Count == 0)
            {
                listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable);
                return;
            }
            listener.OnInitialized(new StandInController(listener, builder.products), new StandInExtensions());
        }
    }

    internal class StandInController : IStoreController
    {
        private readonly IStoreListener listener;

        internal StandInController(IStoreListener listener, IEnumerable<ProductDefinition> definitions)
        {
            this.listener = listener;
            products = new ProductCollection(definitions);
        }

        public ProductCollection products { get; }

        public void InitiatePurchase(Product product)
        {
            if (StoreStandIn.purchasesSucceed)
            {
                product.receipt = "stand-in receipt";
                // The ProcessPurchase result is ignored here, whereas in Unity IAP returning
                // Pending leaves the transaction open for later confirmation.
                listener.ProcessPurchase(new PurchaseEventArgs(product));
            }
            else
            {
                listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
            }
        }
    }

    internal class StandInExtensions : IExtensionProvider, IAppleExtensions, IAmazonExtensions, IAmazonConfiguration
    {
        public string amazonUserId => "";

        public T GetExtension<T>() where T : IStoreExtension
        {
            return (T)(object)this;
        }

        public void RestoreTransactions(Action<bool> callback)
        {
            callback(true);
        }

        /// <summary>
        /// Writes nothing, whereas Unity IAP's Amazon configuration writes the sandbox product file
        /// used by Amazon's test app.
        /// </summary>
        public void WriteSandboxJSON(HashSet<ProductDefinition> products)
        {
        }
    }
}
