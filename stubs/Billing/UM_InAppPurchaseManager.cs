// Stand-in for the Ultimate Mobile in-app billing plug-in (UM_* types) over Google Play billing:
// there is no store and no payment here. The client connects and lists the products the code
// registered (no store price), and every purchase ends failed, unpaid; nothing is ever owned.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum UM_InAppType
{
    CONSUMABLE,
}

public class UM_InAppProduct
{
    public string id;
    public string AndroidId;
    public string IOSId;
    public string AmazonId;
    public string DisplayName;
    public string Description;
    public int PriceTier;
    public UM_InAppType Type;

    /// <summary>Store details: this store has no price list, so they stay empty.</summary>
    public string LocalizedPrice = string.Empty;
    public string CurrencyCode = string.Empty;
    public long PriceAmountMicros;

    /// <summary>Owned: bought and not yet consumed.</summary>
    public bool IsPurchased
    {
        get { return UM_InAppPurchaseManager.Client.IsProductPurchased(id); }
    }
}

/// <summary>The connection always succeeds here.</summary>
public class UM_BillingConnectionResult
{
}

public class UM_PurchaseResult
{
    public bool isSuccess;
    public int ResponceCode;
    public UM_InAppProduct product;
    /// <summary>Null unless the purchase was paid.</summary>
    public GooglePurchaseTemplate Google_PurchaseInfo;
}

public class UM_InAppPurchaseManager
{
    /// <summary>Google Play billing's answer code for the general error a failed payment gets.</summary>
    const int ResultError = 6;

    public static readonly List<UM_InAppProduct> InAppProducts = new List<UM_InAppProduct>();

    public static readonly UM_InAppPurchaseManager instance = new UM_InAppPurchaseManager();

    public static UM_InAppPurchaseManager Client
    {
        get { return instance; }
    }

    public event Action<UM_BillingConnectionResult> OnServiceConnected;
    public event Action<UM_PurchaseResult> OnPurchaseFinished;

    UM_InAppPurchaseManager()
    {
        EngineLoop.Resetting += Reset;
    }

    public void Connect()
    {
        if (OnServiceConnected != null)
            OnServiceConnected(new UM_BillingConnectionResult());
    }

    public void Purchase(string productId)
    {
        UM_InAppProduct product = InAppProducts.Find(p => p.id == productId);
        if (product == null)
            product = new UM_InAppProduct { id = productId };

        UM_PurchaseResult result = new UM_PurchaseResult { product = product, ResponceCode = ResultError };
        Debug.Log("Billing: purchase of " + productId + " failed, unpaid");
        if (OnPurchaseFinished != null)
            OnPurchaseFinished(result);
    }

    public bool IsProductPurchased(string productId)
    {
        return false;
    }

    /// <summary>Nothing is owned, so nothing can be consumed.</summary>
    public void Consume(string productId)
    {
        AndroidInAppPurchaseManager.RaiseProductConsumed(new BillingResult());
    }

    void Reset()
    {
        InAppProducts.Clear();
        OnServiceConnected = null;
        OnPurchaseFinished = null;
    }
}
