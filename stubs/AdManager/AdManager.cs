// Stand-in for the ad network, which cannot run here. A rewarded video loads at once and is
// watched to the end, unless a test's own call leaves the next one unfinished; interstitials are
// only logged, and none shows once ads are removed. Banners show nothing.
using System;
using UnityEngine;
using YCLib.Patterns;

public class AdManager : Singleton<AdManager>
{
    public AdListener adListener = new AdListener();
    public bool isLoadedRV;
    bool isNextVideoUnfinished;

    public void LoadedRV()
    {
        isLoadedRV = true;
    }

    /// <summary>
    /// For tests only: the next rewarded video is closed before its end.
    /// </summary>
    public void LeaveNextVideoUnfinished()
    {
        isNextVideoUnfinished = true;
    }

    /// <summary>
    /// A shown video is used up and loaded again.
    /// </summary>
    public void ShowRewradVideo(RewardPlacement placement)
    {
        if (!isLoadedRV)
        {
            return;
        }
        Debug.Log("AdManager: rewarded video " + placement);
        bool isFinished = !isNextVideoUnfinished;
        isNextVideoUnfinished = false;
        isLoadedRV = false;
        LoadedRV();
        if (isFinished)
        {
            adListener.OnCompletedReward(placement);
        }
        else if (placement == RewardPlacement.ContinueReward && adListener.OnNotCompletedContinueReward != null)
        {
            adListener.OnNotCompletedContinueReward();
        }
    }

    public void ShowBanner(bool isShow)
    {
    }

    /// <summary>
    /// True when one showed.
    /// </summary>
    public bool ShowInterstitial()
    {
        if (GameDataManager.userInfoCache.isRemovedAd)
        {
            return false;
        }
        Debug.Log("AdManager: interstitial");
        return true;
    }
}

public class AdListener
{
    public Action OnNotCompletedContinueReward;

    /// <summary>
    /// Pays a video watched to the end.
    /// </summary>
    public void OnCompletedReward(RewardPlacement placement)
    {
        switch (placement)
        {
            case RewardPlacement.ContinueReward:
                ContinuePopup.Instance.Continue();
                break;
            case RewardPlacement.CoinBonusReward:
                GameOver.Instance.AddBonusCoin();
                break;
            case RewardPlacement.CoinReward:
                StorePopup.Instant.GetFreeCoin();
                break;
        }
    }
}
