// Stand-in for the Android in-app billing plug-in. It answers on a later frame, never inside
// the call. A purchase answers unpaid (a failed result) unless a test's own call has set
// Client.pays; a paid SKU stays owned until it is consumed, and buying an owned SKU answers 7.
using System;
using System.Collections.Generic;
using UnityEngine;

public class GooglePurchaseTemplate
{
    public string SKU;
}

public class BillingResult
{
    public int Response;
    public string Message;
    public GooglePurchaseTemplate Purchase;
    public bool IsSuccess { get { return Response == 0; } }

    public BillingResult(int response, string message, string sku = null)
    {
        Response = response;
        Message = message;
        Purchase = new GooglePurchaseTemplate { SKU = sku };
    }
}

public class AndroidInAppPurchaseManager
{
    public const int UserCanceled = 1, ItemAlreadyOwned = 7, ItemNotOwned = 8;

    public static event Action<BillingResult> ActionBillingSetupFinished;
    public static event Action<BillingResult> ActionProductPurchased;
    public static event Action<BillingResult> ActionProductConsumed;
    public static event Action<BillingResult> ActionRetrieveProducsFinished;

    static AndroidInAppPurchaseManager _client;

    public static AndroidInAppPurchaseManager Client
    {
        get { return _client ?? (_client = new AndroidInAppPurchaseManager()); }
    }

    /// <summary>Whether a purchase is paid; only a test sets it.</summary>
    public bool pays;
    /// <summary>SKUs paid for and not consumed yet.</summary>
    public readonly HashSet<string> owned = new HashSet<string>();

    public bool IsConnected { get; private set; }

    public void Connect()
    {
        Engine.Later(() =>
        {
            IsConnected = true;
            ActionBillingSetupFinished?.Invoke(new BillingResult(0, "Setup successful"));
        });
    }

    public void Purchase(string sku)
    {
        Engine.Later(() =>
        {
            BillingResult result;
            if (owned.Contains(sku)) result = new BillingResult(ItemAlreadyOwned, "Item already owned", sku);
            else if (!pays) result = new BillingResult(UserCanceled, "Payment not made", sku);
            else
            {
                owned.Add(sku);
                result = new BillingResult(0, "Purchase successful", sku);
            }
            ActionProductPurchased?.Invoke(result);
        });
    }

    public void Consume(string sku)
    {
        Engine.Later(() =>
        {
            bool wasOwned = owned.Remove(sku);
            ActionProductConsumed?.Invoke(wasOwned ? new BillingResult(0, "Consumed", sku) : new BillingResult(ItemNotOwned, "Item not owned", sku));
        });
    }

    public void RetrieveProducDetails()
    {
        Engine.Later(() => ActionRetrieveProducsFinished?.Invoke(new BillingResult(0, "Products retrieved")));
    }
}
