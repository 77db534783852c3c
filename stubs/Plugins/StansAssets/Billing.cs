// Stand-in for Stan's Assets' in-app billing: it connects and lists the shop's products from the
// settings file InAppProducts.txt shipped with the game, and answers every purchase unpaid. Only a
// test's own call to ApproveNextPurchase makes one purchase paid. Restore finds nothing to restore.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class UM_BaseResult
{
    public bool IsSucceeded { get; internal set; }
    public override string ToString() { return IsSucceeded ? "succeeded" : "failed"; }
}

public class UM_BillingConnectionResult : UM_BaseResult { }

public class UM_InAppProduct
{
    public string id { get; internal set; }
}

public class UM_PurchaseResult : UM_BaseResult
{
    public bool isSuccess { get { return IsSucceeded; } }
    public UM_InAppProduct product { get; internal set; }
    public string TransactionId { get; internal set; }
}

public class UM_BillingClient
{
    public event Action<UM_BillingConnectionResult> OnServiceConnected;
    public event Action<UM_BaseResult> OnRestoreFinished;
    public event Action<UM_PurchaseResult> OnPurchaseFinished;
    string approved;
    int transactions;

    public void Connect()
    {
        Later.Run(() => OnServiceConnected?.Invoke(new UM_BillingConnectionResult { IsSucceeded = true }));
    }

    /// <summary>For tests only: the next purchase of this product is answered paid.</summary>
    public void ApproveNextPurchase(string productId) { approved = productId; }

    public void Purchase(string productId)
    {
        bool paid = productId == approved;
        approved = null;
        var result = new UM_PurchaseResult
        {
            IsSucceeded = paid,
            product = new UM_InAppProduct { id = productId },
            TransactionId = paid ? "transaction-" + ++transactions : string.Empty
        };
        Debug.Log("Billing: purchase of " + productId + (paid ? " paid" : " not paid"));
        Later.Run(() => OnPurchaseFinished?.Invoke(result));
    }

    public void RestorePurchases()
    {
        Later.Run(() => OnRestoreFinished?.Invoke(new UM_BaseResult { IsSucceeded = true }));
    }

    public void Consume(string transactionId) { }
}

public static class UM_InAppPurchaseManager
{
    static List<UM_InAppProduct> products;

    public static UM_BillingClient Client { get; } = new UM_BillingClient();

    public static List<UM_InAppProduct> InAppProducts
    {
        get
        {
            if (products == null)
            {
                products = new List<UM_InAppProduct>();
                foreach (string line in File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "InAppProducts.txt")))
                    if (line.Trim().Length > 0) products.Add(new UM_InAppProduct { id = line.Trim() });
            }
            return products;
        }
    }
}
