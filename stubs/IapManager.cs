// Stand-in for the in-app billing service behind IapManager: the store answers unpaid; only a test's own call delivers a purchase.
using System;
using UnityEngine;

public class IapManager : MonoBehaviour
{
    public const string PRODUCT_NO_ADS = "no_ads";
    public const string PRODUCT_10000_GEMS = "gems_10000";
    public const string PRODUCT_40000_GEMS = "gems_40000";
    public const string PRODUCT_90000_GEMS = "gems_90000";
    public const string PRODUCT_250000_GEMS = "gems_250000";
    public const string PRODUCT_500000_GEMS = "gems_500000";
    public const string PRODUCT_1000000_GEMS = "gems_1000000";

    public Action<string> actionOnProcessPurchase;
    public Action<string> actionOnPurchaseFailed;
    public Action actionOnIsNotInitialized;

    static IapManager _instance;

    /// <summary>The scene's manager; made on first use when the start placed none.</summary>
    public static IapManager Instance
    {
        get
        {
            if (_instance == null) _instance = FindObjectOfType<IapManager>();
            if (_instance == null) _instance = new GameObject("IapManager").AddComponent<IapManager>();
            return _instance;
        }
    }

    void Awake() { _instance = this; }

    public void Buy_NO_ADS() { BuyProductID(PRODUCT_NO_ADS); }
    public void Buy_10000_GEMS() { BuyProductID(PRODUCT_10000_GEMS); }
    public void Buy_40000_GEMS() { BuyProductID(PRODUCT_40000_GEMS); }
    public void Buy_90000_GEMS() { BuyProductID(PRODUCT_90000_GEMS); }
    public void Buy_250000_GEMS() { BuyProductID(PRODUCT_250000_GEMS); }
    public void Buy_500000_GEMS() { BuyProductID(PRODUCT_500000_GEMS); }
    public void Buy_1000000_GEMS() { BuyProductID(PRODUCT_1000000_GEMS); }

    /// <summary>No billing service here: the purchase is not paid and ends as failed.</summary>
    void BuyProductID(string productId)
    {
        Debug.Log("IapManager: purchase of " + productId + " not paid");
        if (actionOnPurchaseFailed != null) actionOnPurchaseFailed(productId);
    }

    /// <summary>No billing service here: nothing to restore.</summary>
    public void RestorePurchases()
    {
        Debug.Log("IapManager: billing not initialized, nothing restored");
        if (actionOnIsNotInitialized != null) actionOnIsNotInitialized();
    }

    /// <summary>For tests only: delivers a purchase of productId as the store would after payment.</summary>
    public void DeliverPurchaseForTest(string productId)
    {
        if (actionOnProcessPurchase != null) actionOnProcessPurchase(productId);
    }
}
