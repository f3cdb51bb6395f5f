using UnityEngine;
using YCLib.Patterns;

/// <summary>
/// The scene's start. Brings the game up in the order it needs, then hands the back key to the
/// latest open popup, or to the current scene when none is open.
/// </summary>
public class GameMain : MonoBehaviour
{
    public SceneManager sceneManager;
    public PopupManager popupManager;

    void Start()
    {
        // The saved data comes first: everything below reads userInfoCache.
        GameDataManager.Instance.PreInit();
        SoundManager.Instance.PreInit();
        AdManager.Instance.LoadedRV();
        BillingManager2.Instance.InitBillingManager2();
        sceneManager.PreInit();
        popupManager.PreInit();
        CoinManager.instance.OnCoinBar();
        // Last, so that MPRewardBanner has subscribed in its PreInit.
        Singleton<CrossPromotionManager_new>.Instance.DownloadBannerIcons();
    }

    void Update()
    {
        if (!Input.GetKeyDown(KeyCode.Escape))
        {
            return;
        }
        if (popupManager.popupList.Count > 0)
        {
            popupManager.OnPressedBackKey();
        }
        else
        {
            sceneManager.OnPressedBackKey();
        }
    }
}
