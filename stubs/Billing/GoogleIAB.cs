// Stand-in for the app store's billing plug-in (GoogleIAB, GoogleIABManager, GooglePurchase, GoogleSkuInfo): it answers unpaid.
using System;
using System.Collections.Generic;
using UnityEngine;

public class GooglePurchase
{
    public string productId { get; set; }
}

public class GoogleSkuInfo
{
}

public static class GoogleIABManager
{
    public static event Action billingSupportedEvent;
    public static event Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
    public static event Action<string> purchaseFailedEvent;
    public static event Action<string> consumePurchaseFailedEvent;
#pragma warning disable CS0067 // part of the plug-in's API; the stand-in never answers paid
    public static event Action<string> billingNotSupportedEvent;
    public static event Action<string> queryInventoryFailedEvent;
    public static event Action<string, string> purchaseCompleteAwaitingVerificationEvent;
    public static event Action<GooglePurchase> purchaseSucceededEvent;
    public static event Action<GooglePurchase> consumePurchaseSucceededEvent;
#pragma warning restore CS0067

    internal static void RaiseBillingSupported() { billingSupportedEvent?.Invoke(); }
    internal static void RaiseQueryInventorySucceeded() { queryInventorySucceededEvent?.Invoke(new List<GooglePurchase>(), new List<GoogleSkuInfo>()); }
    internal static void RaisePurchaseFailed(string error) { purchaseFailedEvent?.Invoke(error); }
    internal static void RaiseConsumeFailed(string error) { consumePurchaseFailedEvent?.Invoke(error); }
}

// Each call is printed and answered at once through GoogleIABManager's events.
public static class GoogleIAB
{
    public static void init(string publicKey)
    {
        Engine.Log("[billing] init -> supported");
        GoogleIABManager.RaiseBillingSupported();
    }

    /// <summary>
    /// Always reports empty purchase and SKU lists, while the plug-in reports what the store
    /// actually holds.
    /// </summary>
    public static void queryInventory(string[] skus)
    {
        Engine.Log("[billing] queryInventory " + string.Join(", ", skus ?? new string[0]) + " -> none owned");
        GoogleIABManager.RaiseQueryInventorySucceeded();
    }

    /// <summary>
    /// Fails at once with "unpaid" and never raises purchaseSucceededEvent. The plug-in instead
    /// opens the store's purchase flow and reports its outcome later.
    /// </summary>
    public static void purchaseProduct(string sku)
    {
        Engine.Log("[billing] purchaseProduct " + sku + " -> unpaid");
        GoogleIABManager.RaisePurchaseFailed("unpaid");
    }

    public static void consumeProduct(string sku)
    {
        Engine.Log("[billing] consumeProduct " + sku + " -> unpaid");
        GoogleIABManager.RaiseConsumeFailed("unpaid");
    }

    public static void setAutoVerifySignatures(bool verify)
    {
        Engine.Log("[billing] setAutoVerifySignatures " + verify);
    }
}
