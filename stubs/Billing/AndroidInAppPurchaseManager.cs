// Stand-in for the Android Native billing types under Ultimate Mobile (AndroidInAppPurchaseManager,
// BillingResult, GooglePurchaseTemplate): nothing is owned, so a consumption always fails.
using System;
using UnityEngine;

public class GooglePurchaseTemplate
{
    public string SKU;
    public string OrderId;
    public string OriginalJson;
    public string Signature;
}

public class BillingResult
{
    public bool IsSuccess;
    /// <summary>The consumed purchase; null when nothing was consumed.</summary>
    public GooglePurchaseTemplate Purchase;
}

public static class AndroidInAppPurchaseManager
{
    public static event Action<BillingResult> ActionProductConsumed;

    static AndroidInAppPurchaseManager()
    {
        EngineLoop.Resetting += () => ActionProductConsumed = null;
    }

    internal static void RaiseProductConsumed(BillingResult result)
    {
        if (ActionProductConsumed != null)
            ActionProductConsumed(result);
    }
}
