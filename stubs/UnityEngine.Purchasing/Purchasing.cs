// Stand-in for the store (Unity IAP, UnityEngine.Purchasing). No store is reached: initialising
// succeeds at once with the products asked for, and every purchase is declined (unpaid). A completed
// purchase comes only from a test's own call to the listener's ProcessPurchase.
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable, NonConsumable }

    public enum InitializationFailureReason { PurchasingUnavailable }

    public enum PurchaseFailureReason { PaymentDeclined }

    public enum PurchaseProcessingResult { Complete, Pending }

    public class ProductDefinition
    {
        public readonly string id;
        public readonly ProductType type;

        public ProductDefinition(string id, ProductType type)
        {
            this.id = id;
            this.type = type;
        }
    }

    public class Product
    {
        public readonly ProductDefinition definition;

        public Product(ProductDefinition definition)
        {
            this.definition = definition;
        }
    }

    public class PurchaseEventArgs
    {
        public readonly Product purchasedProduct;

        public PurchaseEventArgs(Product purchasedProduct)
        {
            this.purchasedProduct = purchasedProduct;
        }
    }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product product, PurchaseFailureReason reason);
    }

    public interface IStoreController
    {
        void InitiatePurchase(string productId);
    }

    public interface IExtensionProvider { }

    public interface IPurchasingModule { }

    public class StandardPurchasingModule : IPurchasingModule
    {
        /// <summary>
        /// Each call makes a new module, while Unity IAP's Instance returns one shared module.
        /// </summary>
        public static StandardPurchasingModule Instance() => new StandardPurchasingModule();
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> products = new List<ProductDefinition>();

        public static ConfigurationBuilder Instance(IPurchasingModule module) => new ConfigurationBuilder();

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            products.Add(new ProductDefinition(id, type));
            return this;
        }
    }

    public static class UnityPurchasing
    {
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            // The listener gets its controller before Initialize returns, inside the caller's own
            // call, while Unity IAP calls OnInitialized later, asynchronously.
            listener.OnInitialized(new DecliningStore(listener, builder.products), new DecliningStore(listener, builder.products));
        }
    }

    internal class DecliningStore : IStoreController, IExtensionProvider
    {
        private readonly IStoreListener listener;
        private readonly List<ProductDefinition> products;

        internal DecliningStore(IStoreListener listener, List<ProductDefinition> products)
        {
            this.listener = listener;
            this.products = products;
        }

        public void InitiatePurchase(string productId)
        {
            Debug.Log("Store: the purchase of " + productId + " was declined");
            listener.OnPurchaseFailed(new Product(products.Find(p => p.id == productId)), PurchaseFailureReason.PaymentDeclined);
        }
    }
}
