/*
 * Ball shop scene with two states: LIST shows the skin grid and GACHA overlays the draw.
 * ChangeState toggles between them. It refuses to enter GACHA when every skin is owned or coins
 * are short. The back key leaves GACHA only after BallGacha has called EndGacha. The static
 * instance is set in PreInit so that BallGacha can reach this object.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using YCLib.Sdb;

public class BallShop : MonoBehaviour, ISCene
{
    [SerializeField] private BallScrollView ballScrollView;
    [SerializeField] private BallGacha ballGacha;
    [SerializeField] private CanvasGroup listCanvas;
    [SerializeField] private CanvasGroup gachaCanvas;
    [SerializeField] private Text gachaCost;
    public static BallShop instance;

    public BALLSHOP_STATE state;
    private bool endGacha;

    void ISCene.PreInit()
    {
        ballScrollView.PreInitBallScrollView();
        // The data is built here before InitBallScrollView, so it exists but no cells are drawn
        // until Init refreshes again.
        ballScrollView.RefreshBallScrollView();
        ballGacha.PreInit();
        instance = this;
    }

    void ISCene.Init()
    {
        ballScrollView.InitBallScrollView();
        ballScrollView.RefreshBallScrollView();
        listCanvas.alpha = 0;
        gachaCanvas.alpha = 0;
        listCanvas.DOFade(1, 0.2f);
        gachaCost.text = YCLib.Sdb.SdbManager.GetSdbOrNull<CommonSetting>().gachaCost.ToString();
        CoinManager.instance.OnCoinBar(0.2f);
        // state is not reset in Init, so if it is still GACHA the gacha overlay fades in as well.
        if (state == BALLSHOP_STATE.GACHA)
        {
            gachaCanvas.DOFade(1, 0.2f);
        }
    }

    void ISCene.Release()
    {
        ballScrollView.ReleaseBallScrollView();
    }

    public void ChangeState()
    {
        if (state == BALLSHOP_STATE.LIST)
        {
            // With every skin owned there is nothing to draw, so the state stays LIST.
            if (GameDataManager.userInfoCache.havingBallList.Count >= YCLib.Sdb.SdbManager.GetSdbOrNull<PlayerSpriteData>().playerSpriteDatas.Count)
            {
                return;
            }
            if (GameDataManager.userInfoCache.coin < YCLib.Sdb.SdbManager.GetSdbOrNull<CommonSetting>().gachaCost)
            {
                // When coins are short, the store popup is first told to show its not-enough
                // message and then opened, and the state stays LIST.
                PopupManager.instance.popupDic[POPUP_KIND.SOTRE].GetComponent<StorePopup>().NotEnoughGems();
                PopupManager.instance.OnPopup(POPUP_KIND.SOTRE);
                return;
            }

            state = BALLSHOP_STATE.GACHA;
            gachaCanvas.blocksRaycasts = true;
            gachaCanvas.DOFade(1, 0.4f);
            ballGacha.Init();

        }
         
        else if (state == BALLSHOP_STATE.GACHA)
        {
            // Cleared so that the next draw must finish again before the back key can close it.
            endGacha = false;
            state = BALLSHOP_STATE.LIST;
            gachaCanvas.blocksRaycasts = false;
            gachaCanvas.DOFade(0, 0.4f);
            // Rebuilt so that the ball just drawn shows as owned and in use.
            ballScrollView.InitBallScrollView();
            ballScrollView.RefreshBallScrollView();
            ballScrollView.Refresh();
        }
    }

    public void EndGacha()
    {
        endGacha = true;
    }

    public void OnPressedBackKey()
    {
        switch (state)
        {
            case BALLSHOP_STATE.LIST:
                SceneManager.instant.ChangeScene(SCENE_KIND.MAIN);
                break;
            case BALLSHOP_STATE.GACHA:
                if (endGacha)
                {
                    ChangeState();
                }
                break;
        }

    }
}
