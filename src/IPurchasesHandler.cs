/*
 * Persists purchase ids singly or as a list, and checks one by id.
 */
using System.Collections.Generic;

public interface IPurchasesHandler
{
    void savePurchase(string purchaseId);

    void saveAllPurchases(List<string> purchases);

    List<string> loadAllPurchases();

    bool isPurchased(string purchaseId);
}
