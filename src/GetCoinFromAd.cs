/*
 * Coin-multiplier ad button. It offers itself only when a rewarded video is loaded, the network is
 * reachable and the run earned at least one coin. The multiplier it picks shrinks as earnings
 * grow.
 */
using UnityEngine;
using UnityEngine.UI;
using YCLib.Patterns;
using YCLib.Sdb;

public class GetCoinFromAd : ResultBannerBase
{
    public int myNum;
    public Text text;

    public override void PreInit()
    {
        base.PreInit();
    }

    public override void ShowResultBanner(Vector2 showLocalPosition, float delay)
    {
        base.ShowResultBanner(showLocalPosition, delay);
    }

    public override bool IsCanShow()
    {
        if (Singleton<AdManager>.Instance.isLoadedRV && Application.internetReachability != NetworkReachability.NotReachable)
        {
            // myNum is the extra multiple that GameOver._AddBonusCoin adds, so the label shows
            // myNum + 1: 21 or more coins gives x 2, 6 to 20 gives x 3, and 1 to 5 gives x 4.
            if (GameManager.instant.gettingCoin >= 21)
            {
                myNum = 1;
                text.text = "x 2";
                return true;
            }
            else if(GameManager.instant.gettingCoin >= 6)
            {
                myNum = 2;
                text.text = "x 3";
                return true;
            }
            else if (GameManager.instant.gettingCoin >= 1)
            {
                myNum = 3;
                text.text = "x 4";
                return true;
            }
        }
        return false;
    }

    public override void OnPressedBanner()
    {

    }
}
