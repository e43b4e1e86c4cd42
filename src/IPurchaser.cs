/*
 * Store listener that also buys non-consumable products and checks their ownership by product id.
 */
using UnityEngine.Purchasing;

public interface IPurchaser : IStoreListener {

    void BuyNonConsumable(string productId);
    bool NonConsumableIsPurchased(string productId);
}
