/*
 * Buys premium through Unity IAP and records the purchase locally. The constructor registers
 * PREMIUM as a non-consumable and starts the store with this object as listener. OnInitialized
 * then hands over the controller that BuyNonConsumable needs. Whether premium is owned is read
 * from the purchases handler, not from the store. A completed purchase is saved, clears
 * ConfigAndCache.locked and raises Helpers.Instance.onPurchaseDone.
 */
using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// Buys premium through the store and keeps the purchase in an IPurchasesHandler.
/// </summary>
public class Purchaser : IPurchaser
{
    public const string PREMIUM = "premium";

    private readonly IPurchasesHandler purchasesHandler;
    private IStoreController storeController;

    public Purchaser(IPurchasesHandler purchasesHandler)
    {
        this.purchasesHandler = purchasesHandler;
        ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        builder.AddProduct(PREMIUM, ProductType.NonConsumable);
        UnityPurchasing.Initialize(this, builder);
    }

    public void BuyNonConsumable(string productId)
    {
        // storeController is set only by OnInitialized. Before that, or after a failed
        // initialisation, the request is dropped with a warning and no listener callback follows.
        if (storeController == null)
        {
            Debug.LogWarning("The store is not initialized; " + productId + " can't be bought now");
            return;
        }
        storeController.InitiatePurchase(productId);
    }

    public bool NonConsumableIsPurchased(string productId)
    {
        return purchasesHandler.isPurchased(productId);
    }

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        storeController = controller;
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Debug.LogWarning("Store initialization failed: " + error);
    }

    /// <summary>The store completed a purchase: it is recorded, and the content unlocks.</summary>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
    {
        // Helpers.Instance must exist by the time the store calls this, since the event is read
        // from it.
        purchasesHandler.savePurchase(e.purchasedProduct.definition.id);
        ConfigAndCache.locked = false;
        if (Helpers.Instance.onPurchaseDone != null)
            Helpers.Instance.onPurchaseDone();
        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason reason)
    {
        Debug.Log("Purchase failed: " + reason);
    }
}
