/*
 * Result-screen banner offering the ad-removal purchase. It shows only once billing is initialized
 * and ads are not yet removed. Pressing it starts a non-consumable purchase, and it hides itself
 * when the billing listener reports the purchase.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using YCLib.Patterns;
using YCLib.Sdb;

/// <summary>
/// Ad Remove banner script
/// </summary>
public class AdRemoveBanner : ResultBannerBase
{
    public override void PreInit()
    {
        base.PreInit();
        // Subscribing here means a completed purchase hides the banner even while it is on screen.
        Singleton<BillingManager2>.Instance.billingListener.OnBuyedRemoveAd += OnBuyedRemoveAd;
    }

    public override void ShowResultBanner(Vector2 showLocalPosition, float delay)
    {
        base.ShowResultBanner(showLocalPosition, delay);
    }

    public override bool IsCanShow()
    {
        if (!Singleton<BillingManager2>.Instance.IsInitialized())
        {
            return false;
        }
        return !GameDataManager.userInfoCache.isRemovedAd;
    }

    public override void OnPressedBanner()
    {
        string[] productIds = Singleton<BillingManager2>.Instance.GetProductIdsByKeywords(ProductType.NonConsumable, "remove");
        Singleton<BillingManager2>.Instance.BuyItem(productIds[0], ProductType.NonConsumable);
    }

    public void OnBuyedRemoveAd()
    {
        gameObject.SetActive(false);
    }
}
