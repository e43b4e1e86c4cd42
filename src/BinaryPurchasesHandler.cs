/*
 * Keeps purchase IDs as one serialized List<string> in the file "pdata" under the persistent data
 * path. Every query reloads the whole file, and every save rewrites it completely. A load error
 * yields null: isPurchased then answers false and savePurchase does nothing.
 */
using UnityEngine;
using System.Collections.Generic;

using System.Runtime.Serialization.Formatters.Binary;
using System.IO;

public class BinaryPurchasesHandler : IPurchasesHandler
{

    public BinaryPurchasesHandler()
    {
        // The constructor writes an empty list when the file is missing, so later loads have
        // something to read.
        if (!File.Exists(Application.persistentDataPath + "/pdata"))
        {
            saveAllPurchases(new List<string>());
        }
        else
        {
            List<string> testload = loadAllPurchases();
        }
    }

    public bool isPurchased(string purchaseId)
    {
        List<string> purchases = this.loadAllPurchases();
        if (purchases != null)
        {
            return purchases.Contains(purchaseId);
        }
        else
        {
            return false;
        }
    }

    public List<string> loadAllPurchases()
    {
        try
        {

            string filePath = Application.persistentDataPath + "/pdata";
            Stream TestFileStream = File.Open(filePath, FileMode.Open, FileAccess.Read);
            BinaryFormatter deserializer = new BinaryFormatter();
            List<string> result = (List<string>)deserializer.Deserialize(TestFileStream);
            TestFileStream.Close();
            return result;
        }
        catch (System.Exception)
        {
            // Null means the file couldn't be read, which is different from an empty list of
            // purchases.
            return null;
        }
    }

    public void saveAllPurchases(List<string> purchases)
    {
        try
        {
            BinaryFormatter formatter = new BinaryFormatter();
            FileStream saveFile = File.Create(Application.persistentDataPath + "/pdata");
            formatter.Serialize(saveFile, purchases);
            saveFile.Close();
        }
        catch (System.Exception)
        {

        }
    }

    public void savePurchase(string purchaseId)
    {
        List<string> purchases = loadAllPurchases();
        if (purchases != null)
        {
            // Adding doesn't check for duplicates, so the same ID can be stored twice. Contains
            // still just reports true.
            purchases.Add(purchaseId);
            saveAllPurchases(purchases);
        }
    }

}
