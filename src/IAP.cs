/*
 * Wraps Unity IAP for five store products: it registers them on the first Start, starts purchases
 * through BuyProductID and credits the results in ProcessPurchase. Purchases finish
 * asynchronously, so the store calls back into ProcessPurchase or OnPurchaseFailed. Both report to
 * the onPurchaseResult delegate with the product id, a success flag and the coin and rage counts
 * granted. Coins and rage are added to PersistentDataManager and saved at once, while the ads
 * product calls AdManager.RemoveAds instead. The store controller and extension provider are
 * static, so every IAP instance shares them and the store is set up once per run.
 */
using System;
using PritaLor;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Purchasing;
using UnityEngine.UI;

public class IAP : MonoBehaviour, IStoreListener
{
    /// <summary>
    /// Set by the first instance to wake; later instances leave it unchanged and only warn.
    /// </summary>
    public static IAP Instance;

    /// <summary>
    /// Listeners receive false with zero counts on failure; a recognized ads purchase reports true
    /// with zero counts.
    /// </summary>
    public delegate void OnPurchaseResult(string productId, bool success, int coinCount, int rageCount);
    public OnPurchaseResult onPurchaseResult;

    // General product identifiers; use these values when defining the Product Identifiers on the store.
    public static string kProductGold500 = "gold500";
    public static string kProductGold2000 = "gold2000";
    public static string kProductGold5000 = "gold5000";
    public static string kProductNoADS = "noads";
    public static string kProductStarterPack = "starterpack";

    /// <summary>
    /// Both stay null until the store calls OnInitialized, and IsInitialized requires both to be
    /// set.
    /// </summary>
    private static IStoreController m_StoreController;          // The Unity Purchasing system.
    private static IExtensionProvider m_StoreExtensionProvider; // The store-specific Purchasing subsystems.

    private void Awake()
    {
        // A duplicate is not destroyed; the warning is skipped when the duplicate sits on an
        // object carrying a GameManager.
        if (Instance != null)
        {
            if (GetComponent<GameManager>() == null)
            {
                Debug.LogWarning("More than one IAP in the scene");
            }
        }
        else
        {
            Instance = this;
        }
    }

    void Start()
    {
        // The controller is static, so a later scene's IAP skips the store setup already done by
        // an earlier one.
        if (m_StoreController == null)
        {
            InitializePurchasing();
        }
    }

    public void InitializePurchasing()
    {
        if (IsInitialized())
        {
            return;
        }

        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

        // Four products are consumable and credited on every purchase; the ads product is
        // non-consumable, which lets the store restore it.
        builder.AddProduct(kProductStarterPack, ProductType.Consumable);
        builder.AddProduct(kProductGold500, ProductType.Consumable);
        builder.AddProduct(kProductGold2000, ProductType.Consumable);
        builder.AddProduct(kProductGold5000, ProductType.Consumable);
        builder.AddProduct(kProductNoADS, ProductType.NonConsumable);

        // Returns immediately; the result arrives later through OnInitialized or
        // OnInitializeFailed, and until then every Buy call only logs a failure.
        UnityPurchasing.Initialize(this, builder);
    }

    private bool IsInitialized()
    {
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }

    public void BuyStarterPack()
    {
        BuyProductID(kProductStarterPack);
    }

    public void Buy500Gold()
    {
        BuyProductID(kProductGold500);
    }

    public void Buy2000Gold()
    {
        BuyProductID(kProductGold2000);
    }

    public void Buy5000Gold()
    {
        BuyProductID(kProductGold5000);
    }

    public void BuyNoADS()
    {
        BuyProductID(kProductNoADS);
    }

    public string GetProductLocalizedPriceString(string productId)
    {
        if (IsInitialized())
        {
            // An id not registered in InitializePurchasing gives null here, and an empty string is
            // returned below.
            Product product = m_StoreController.products.WithID(productId);
            if (product != null)
            {
                // Joins the price and the ISO code with a space, so a price of 0.99 with code USD
                // becomes "0.99 USD".
                return string.Format("{0} {1}", product.metadata.localizedPrice, product.metadata.isoCurrencyCode);
            }
        }
        return string.Empty;
    }

    void BuyProductID(string productId)
    {
        // If Purchasing has been initialized ...
        if (IsInitialized())
        {
            Product product = m_StoreController.products.WithID(productId);

            if (product != null && product.availableToPurchase)
            {
                Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
                // Only starts the purchase; the outcome comes back through ProcessPurchase or
                // OnPurchaseFailed, not as a return value.
                m_StoreController.InitiatePurchase(product);
            }
            else
            {
                Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
            }
        }
        else
        {
            Debug.Log("BuyProductID FAIL. Not initialized.");
        }
    }

    public void RestorePurchases()
    {
        if (!IsInitialized())
        {
            Debug.Log("RestorePurchases FAIL. Not initialized.");
            return;
        }

        // Restoring runs only on iOS and macOS players, and restored purchases are delivered again
        // through ProcessPurchase.
        if (Application.platform == RuntimePlatform.IPhonePlayer ||
            Application.platform == RuntimePlatform.OSXPlayer)
        {
            Debug.Log("RestorePurchases started ...");

            var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
            apple.RestoreTransactions((result) =>
            {
                Debug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
            });
        }
        else
        {
            Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
        }
    }

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        Debug.Log("OnInitialized: PASS");

        // From here on IsInitialized is true, so purchases and price queries work.
        m_StoreController = controller;
        m_StoreExtensionProvider = extensions;
    }


    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
    }


    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        // verified marks a recognized product; an unrecognized id leaves it false with zero
        // counts.
        bool verified = false;
        int coinCount = 0;
        int rageCount = 0;

        if (String.Equals(args.purchasedProduct.definition.id, kProductStarterPack, StringComparison.Ordinal))
        {
            verified = true;
            // The starter pack grants 500 coins plus 5 rage bonuses and sets the persistent flag,
            // which is written by the save step below.
            coinCount = 500;
            rageCount = 5;
            PersistentDataManager.Instance.starterPackPurchased = true;
            Debug.Log("Starter Pack purchased");
        }
        else if (String.Equals(args.purchasedProduct.definition.id, kProductGold500, StringComparison.Ordinal))
        {
            verified = true;
            coinCount = 500;
        }
        else if (String.Equals(args.purchasedProduct.definition.id, kProductGold2000, StringComparison.Ordinal))
        {
            verified = true;
            coinCount = 2000;
        }
        else if (String.Equals(args.purchasedProduct.definition.id, kProductGold5000, StringComparison.Ordinal))
        {
            verified = true;
            coinCount = 5000;
        }
        else if (String.Equals(args.purchasedProduct.definition.id, kProductNoADS, StringComparison.Ordinal))
        {
            Debug.Log("You've just bought No Ads!");
            // Ads removal grants no coins, so the save block below is skipped for this product.
            AdManager.Instance.RemoveAds();
            verified = true;
        }
        else
        {
            Debug.Log(string.Format("ProcessPurchase: FAIL. Unrecognized product: '{0}'", args.purchasedProduct.definition.id));
        }

        // Only coin products reach the save; the starter pack adds its rage here, and the other
        // products add zero rage.
        if (verified && coinCount > 0)
        {
            Debug.Log(string.Format("You've just bought {0} Gold!", coinCount));
            PersistentDataManager.Instance.coinCount += coinCount;
            PersistentDataManager.Instance.rageCount += rageCount;
            PersistentDataManager.Instance.Save();
        }

        // Also fires for unrecognized products, with success false.
        if (onPurchaseResult != null)
        {
            onPurchaseResult(args.purchasedProduct.definition.id, verified, coinCount, rageCount);
        }

        // Return a flag indicating wither this product has completely been received, or if the application needs 
        // to be reminded of this purchase at next app launch. Use PurchaseProcessingResult.Pending when still 
        // saving purchased products to the cloud, and when that save is delayed. 
        return PurchaseProcessingResult.Complete;
    }


    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        // A product purchase attempt did not succeed. Check failureReason for more detail. Consider sharing 
        // this reason with the user to guide their troubleshooting actions.
        Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}",
            product.definition.storeSpecificId, failureReason));

        if (onPurchaseResult != null)
        {
            // Reports failure with zero counts through the same delegate that ProcessPurchase
            // uses.
            onPurchaseResult(product.definition.id, false, 0, 0);
        }
    }
}
