/*
 * Result-screen banner that appears when the player has at least the gacha cost in coins; pressing
 * it opens the ball shop scene.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using YCLib.Patterns;
using YCLib.Sdb;

public class BallGachaBanner : ResultBannerBase
{
	public override void PreInit () {
        base.PreInit();
    }

    public override void ShowResultBanner(Vector2 showLocalPosition, float delay)
    {
        base.ShowResultBanner(showLocalPosition, delay);
    }

    public override bool IsCanShow()
    {
        return GameDataManager.userInfoCache.coin >= YCLib.Sdb.SdbManager.GetSdbOrNull<CommonSetting>().gachaCost;
    }

    public override void OnPressedBanner()
    {
        SceneManager.instant.ChangeScene(SCENE_KIND.BALL_SHOP);
    }
}
