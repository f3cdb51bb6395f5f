/*
 * Cross-promotion banner that pays a click reward once per pacing period. The icon list arrives
 * through the promotion manager's download event, and the rotation starts from a random entry.
 * Each show displays the next app in the cycle. A press records the next allowed time, pays the
 * reward, returns to the main scene and opens the platform's store link.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using YCLib.Patterns;
using YCLib.Sdb;
using GarmeRen;

public class MPRewardBanner : ResultBannerBase
{
    [SerializeField] private Text _adFreeReward;
    [SerializeField] private Text _appNameText;
    [SerializeField] private Image _appIconImage;
    private List<BannerIconModel> _bannerIconModelList;
    private BannerIconModel _currIconModel;
    
    private UserInfo _userInfo;
    private CommonSetting _commonSetting;

    private int _currIdx;

    public override void PreInit()
    {
        base.PreInit();

        _commonSetting = SdbInstance<CommonSetting>.Get();
        _userInfo = GameDataManager.userInfoCache;

        Singleton<CrossPromotionManager_new>.Instance.OnDownalodDoneBannerIconAction += OnPrepareMpFreeCoinRes;
    }

    private void OnPrepareMpFreeCoinRes(List<BannerIconModel> bannerIconModelList)
    {
        _bannerIconModelList = bannerIconModelList;
        _currIdx = Random.Range(0, _bannerIconModelList.Count);
    }

    public override void ShowResultBanner(Vector2 showLocalPosition, float delay)
    {
        // The XX in the localized string is replaced by the click reward.
        _adFreeReward.text = I2.Loc.ScriptLocalization.Gems.Replace("XX", _commonSetting.mpClickReward.ToString());

        _currIconModel = _bannerIconModelList[_currIdx];
        _appIconImage.sprite = _currIconModel.appIcon;
        _appNameText.text = _currIconModel.appName;

        // Advances after each show and wraps to 0 at the end; with 3 apps and a start of 1, the
        // shown order is 1, 2, 0, 1.
        ++_currIdx;
        if (_currIdx == _bannerIconModelList.Count) _currIdx = 0;

        base.ShowResultBanner(showLocalPosition, delay);
    }

    public override bool IsCanShow()
    { 
        // Blocked while the stored reset time is now or later; the banner is allowed once that
        // time has passed and the icon list has arrived.
        if (_userInfo.resetMpCoinTime - System.DateTime.Now >= new System.TimeSpan(00,00,00,00))
        {
            return false;
        }

        return _bannerIconModelList != null;
    }

    public override void OnPressedBanner()
    {
        _userInfo.resetMpCoinTime = System.DateTime.Now.AddMinutes(_commonSetting.mpCoinPacingMin);
        CoinManager.instance.UpdateCoinUI(YCLib.Sdb.SdbManager.GetSdbOrNull<CommonSetting>().mpClickReward);
        SceneManager.instant.ChangeScene(SCENE_KIND.MAIN);

        // Uses the model from the latest show. Platforms other than Android and iPhone get the
        // reward but no link.
        switch (Application.platform)
        {
            case RuntimePlatform.Android:
                Application.OpenURL(_currIconModel.andLink);
                break;
            case RuntimePlatform.IPhonePlayer:
                Application.OpenURL(_currIconModel.iosLink);
                break;
        }
    }
}
