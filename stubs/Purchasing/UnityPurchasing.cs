// Stand-in for the Unity IAP store (UnityEngine.Purchasing), not the real SDK.
// Initialize answers at once; a purchase is declined unless a test set Store.paysForTest.
using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public interface IPurchasingModule { }

    public class StandardPurchasingModule : IPurchasingModule
    {
        public static StandardPurchasingModule Instance()
        {
            return new StandardPurchasingModule();
        }
    }

    public class ConfigurationBuilder
    {
        internal readonly List<string> ids = new List<string>();

        public static ConfigurationBuilder Instance(IPurchasingModule module)
        {
            return new ConfigurationBuilder();
        }

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            ids.Add(id);
            return this;
        }
    }

    public static class UnityPurchasing
    {
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            Debug.Log("Store: initialize " + string.Join(", ", builder.ids));
            var store = new StoreController(listener);
            foreach (string id in builder.ids)
            {
                ProductMetadata listed;
                bool available = Store.listing.TryGetValue(id, out listed);
                store.products.Add(new Product
                {
                    definition = new ProductDefinition { id = id, storeSpecificId = id },
                    metadata = available ? listed : new ProductMetadata(0m, string.Empty),
                    availableToPurchase = available
                });
            }
            listener.OnInitialized(store, store);
        }

        private class StoreController : IStoreController, IExtensionProvider, IAppleExtensions
        {
            private readonly IStoreListener listener;
            private readonly ProductCollection collection = new ProductCollection();

            public StoreController(IStoreListener listener)
            {
                this.listener = listener;
            }

            public ProductCollection products { get { return collection; } }

            public void InitiatePurchase(Product product)
            {
                Debug.Log("Store: purchase started " + product.definition.id);
                if (Store.paysForTest)
                {
                    listener.ProcessPurchase(new PurchaseEventArgs(product));
                }
                else
                {
                    Debug.Log("Store: purchase declined " + product.definition.id);
                    listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
                }
            }

            public T GetExtension<T>() where T : IStoreExtension
            {
                return this is T ? (T)(object)this : default(T);
            }

            public void RestoreTransactions(Action<bool> callback)
            {
                Debug.Log("Store: restore transactions");
                callback(false);
            }
        }
    }
}
