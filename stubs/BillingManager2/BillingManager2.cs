// Stand-in for the app store, which cannot run here. Every purchase answers unpaid and grants
// nothing; only a test's own call makes the next purchase paid.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using YCLib.Patterns;

public class BillingManager2 : Singleton<BillingManager2>
{
    class Product
    {
        public string id;
        public ProductType type;
        public string price;
    }

    // One coin pack for each CommonSetting.costValues entry, then the ad removal.
    static readonly Product[] catalog =
    {
        new Product { id = "coin_300", type = ProductType.Consumable, price = "$0.99" },
        new Product { id = "coin_1000", type = ProductType.Consumable, price = "$2.99" },
        new Product { id = "coin_2500", type = ProductType.Consumable, price = "$5.99" },
        new Product { id = "remove_ad", type = ProductType.NonConsumable, price = "$2.99" },
    };

    public BillingListener billingListener = new BillingListener();
    bool isInitialized;
    bool isNextPurchasePaid;
    List<string> paidNonConsumables = new List<string>();

    public void InitBillingManager2()
    {
        isInitialized = true;
    }

    public bool IsInitialized()
    {
        return isInitialized;
    }

    /// <summary>
    /// For tests only: the next purchase is paid.
    /// </summary>
    public void PayNextPurchase()
    {
        isNextPurchasePaid = true;
    }

    public string[] GetProductIdsByKeywords(ProductType type, string keyword)
    {
        return catalog.Where(p => p.type == type && p.id.Contains(keyword)).Select(p => p.id).ToArray();
    }

    /// <summary>
    /// Null until the store is initialised.
    /// </summary>
    public string[] GetPriceByKeyword(ProductType type, string keyword)
    {
        if (!isInitialized)
        {
            return null;
        }
        return catalog.Where(p => p.type == type && p.id.Contains(keyword)).Select(p => p.price).ToArray();
    }

    public void BuyItem(string productId, ProductType type)
    {
        if (!isNextPurchasePaid)
        {
            Debug.Log("BillingManager2: " + productId + " not paid");
            return;
        }
        isNextPurchasePaid = false;
        if (type == ProductType.NonConsumable)
        {
            paidNonConsumables.Add(productId);
        }
        Grant(productId);
    }

    /// <summary>
    /// Restores only the non-consumables on record as paid.
    /// </summary>
    public void RestorePurchase()
    {
        foreach (string productId in paidNonConsumables)
        {
            Grant(productId);
        }
    }

    void Grant(string productId)
    {
        string[] coinIds = GetProductIdsByKeywords(ProductType.Consumable, "coin");
        int coinIndex = Array.IndexOf(coinIds, productId);
        if (coinIndex >= 0)
        {
            billingListener.OnBuyedCoin(coinIndex);
        }
        else if (productId == "remove_ad")
        {
            GameDataManager.userInfoCache.isRemovedAd = true;
            GameDataManager.Instance.SaveUserCache();
            billingListener.OnBuyedRemoveAd();
        }
    }
}

public class BillingListener
{
    public Action<int> OnBuyedCoin;
    public Action OnBuyedRemoveAd;
}
