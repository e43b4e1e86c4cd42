/*
 * Records purchases in PlayerPrefs as the integer 1 under "iap_" plus the purchase id, and a
 * missing key reads as 0, so unknown ids count as not purchased. Loading always returns an empty
 * list, and saving a null list does nothing.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlayerPrefsPurchasesHandler : IPurchasesHandler {
    public bool isPurchased(string purchaseId) {
        return PlayerPrefs.GetInt("iap_"+purchaseId) == 1;
    }

    public List<string> loadAllPurchases() {
        return new List<string>();
    }

    public void saveAllPurchases(List<string> purchases) {
        if (purchases == null) {
            return;
        }
        foreach (string purchaseId in purchases) {
            savePurchase(purchaseId);
        }
    }

    public void savePurchase(string purchaseId) {
        PlayerPrefs.SetInt("iap_"+purchaseId, 1);
    }
}
