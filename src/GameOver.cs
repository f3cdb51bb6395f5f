/*
 * Result scene shown after a run. Init picks the endless or stage result UI and tints the backdrop
 * by the current background index. It updates and saves the high score, max level and game counts.
 * It also lays out the buttons, the coin-multiplier ad button and at most one result banner. The
 * score text counts up after the fade, and then SetGameOverScreen awards the run's coins and
 * reports the score. AddBonusCoin later pays the ad bonus and closes the gap the ad button leaves.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using YCLib.Patterns;
using Random = UnityEngine.Random;

public class GameOver : MonoBehaviour, ISCene
{
	public Image[] backImages;
	public Image graImg;
	public Text getCoin;
	public Image coinImg;
    public Sprite[] graSprite;

    public GameObject[] banners;
    public RectTransform[] buttons;

    public LevelSetting levelSetting;
    public StageResultUI stageResultUI;
    public InfiniteResultUI infiniteResultUI;

    //New Ver
    public CanvasGroup canvasGroup;
    public CanvasGroup childCanvas;
    public ResultBannerArea resultBannerArea;

    public GetCoinFromAd adBtn;
    public ParticleSystem[] highScoreParticle;

    /// <summary>
    /// Counts games since the last interstitial; it is reset in PreInit and whenever an
    /// interstitial is shown.
    /// </summary>
    private int GameCnt;
    private bool isShowBanner;
    public static GameOver Instance;

    int _score;
    private Text scoreTxt {get{ var isInfinite = (GameManager.instant.gameMode == GAME_MODE.ENDLESS) ? true : false; return isInfinite ? infiniteResultUI.score : stageResultUI.score; }}
    private Text bestScoreTxt { get { var isInfinite = (GameManager.instant.gameMode == GAME_MODE.ENDLESS) ? true : false; return isInfinite ? infiniteResultUI.highScore : stageResultUI.highScore; } }

    public int score
    {
        get { return _score; }
        // The setter also writes the text, so the tween in Init updates the display at every step.
        set { _score = value; scoreTxt.text = _score.ToString(); }
    }

    void ISCene.PreInit()
    {
        resultBannerArea.PreInit();
        GameCnt = 0;
        Instance = this;
    }

    void ISCene.Init()
    {
        CoinManager.instance.OnCoinBar(0.2f);
        Singleton<SoundManager>.Instance.PlayEffect(EffectSound.GameResult);
        var isInfinite = (GameManager.instant.gameMode == GAME_MODE.ENDLESS) ? true : false;
        GameManager.instant.camMove.lava.gameObject.SetActive(false);

        // The background index is read from CameMove, so both colour tables and graSprite need an
        // entry for every index it can hold.
        backImages[0].color = levelSetting.backgroundColors[CameMove.currentBackgroundIndex];
        backImages[1].color = levelSetting.backgroundAlphaColors[CameMove.currentBackgroundIndex];
        graImg.sprite = graSprite[CameMove.currentBackgroundIndex];


        infiniteResultUI.gameObject.SetActive(isInfinite);
        stageResultUI.gameObject.SetActive(!isInfinite);
        if (!isInfinite)
        {
            stageResultUI.Init();
        }

        if (isInfinite)
        {
            // Each endless run uses up one unit of leftFeverTime.
            GameDataManager.userInfoCache.leftFeverTime--;
        }

        score = 0;
        canvasGroup.alpha = 0;
        childCanvas.alpha = 0;

        GetComponent<Animator>().PlayInFixedTime("Idle", 0);

        // Fades in over 0.5 s, then tweens score from 0 to the run's score (cast to int) over 0.5
        // s, then calls SetGameOverScreen.
        canvasGroup.DOFade(1, 0.5f).OnComplete(() => DOTween.To(() => score, x => score = x, (int)GameManager.instant.score, 0.5f).OnComplete(()=> SetGameOverScreen()));

        // highScore slot 0 holds the stage-mode score and slot 1 the endless score.
        if (GameDataManager.userInfoCache.highScore[isInfinite ? 1 : 0] < GameManager.instant.score)
        {
            GameDataManager.userInfoCache.highScore[isInfinite ? 1 : 0] = (int)GameManager.instant.score;

            for (var i = 0; i < highScoreParticle.Length; ++i)
            {
                highScoreParticle[i].Play();
            }
        }

        bestScoreTxt.gameObject.SetActive(true);
        bestScoreTxt.text = I2.Loc.ScriptLocalization.best + " : " + GameDataManager.userInfoCache.highScore[isInfinite ? 1 : 0];

        var levelTxt = isInfinite ? infiniteResultUI.level : stageResultUI.level;
        levelTxt.text = "Level " + GameManager.instant.level;

        // maxLevel only grows from stage runs.
        if (GameDataManager.userInfoCache.maxLevel <= GameManager.instant.level && GameManager.instant.gameMode == GAME_MODE.STAGE)
        {
            GameDataManager.userInfoCache.maxLevel = GameManager.instant.level;
        }

        getCoin.text = GameManager.instant.gettingCoin.ToString();
        
        //Result Area Open
        var isShowCoin = adBtn.IsCanShow();
        adBtn.gameObject.SetActive(isShowCoin);

        // Three layouts. With a banner chosen, the buttons go to -530 and the ad button to -10.
        // With no banner and no ad button, the buttons go to -350. With only the ad button, the
        // buttons go to -530 and the ad button to -110. isShowBanner records which layout
        // AddBonusCoin must adjust.
        if (resultBannerArea.InitResultBannerArea(isShowCoin))
        {
            for (var i = 0; i < buttons.Length; ++i)
            {
                buttons[i].localPosition = new Vector3(buttons[i].localPosition.x, -530);
            }

            resultBannerArea.ShowResultBannerArea();
            adBtn.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -10);
            isShowBanner = true;
        }

        else if (!isShowCoin)
        {
            for (var i = 0; i < buttons.Length; ++i)
            {
                buttons[i].localPosition = new Vector3(buttons[i].localPosition.x, -350);
            }
        }

        else
        {
            for (var i = 0; i < buttons.Length; ++i)
            {
                buttons[i].localPosition = new Vector3(buttons[i].localPosition.x, -530);
            }

            adBtn.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -110);
            isShowBanner = false;
        }

        GameDataManager.userInfoCache.gameCnt++;
        GameCnt++;
        Debug.Log("Current Game Cnt : " + GameCnt);
        // The counter resets only when an interstitial actually shows, so from the third game
        // onward one is tried every game until it succeeds.
        if (GameCnt >= 3)
        {
            if (Singleton<AdManager>.Instance.ShowInterstitial())
            {
                GameCnt = 0;
            }
            
        }
        // This single save covers the high score, max level, fever time and game count changes
        // above.
        GameDataManager.Instance.SaveUserCache();
    }

    void ISCene.Release()
    {
        GameManager.instant.camMove.lava.gameObject.SetActive(true);
    }

    public void OnPressAddBonusCoin()
    {
        Singleton<AdManager>.Instance.ShowRewradVideo(RewardPlacement.CoinBonusReward);
    }

    public void AddBonusCoin() 
    {
        // Invoked by name after 0.1 s, so renaming _AddBonusCoin breaks this call.
        Invoke("_AddBonusCoin", 0.1f);
    }

    public void _AddBonusCoin()
    {
        // The extra coins are gettingCoin times myNum. With 10 coins and myNum 2 (the "x 3" case),
        // the player gets 20 more, 30 in total.
        CoinManager.instance.UpdateCoinUI(GameManager.instant.gettingCoin * banners[0].GetComponent<GetCoinFromAd>().myNum, banners[0].transform.position, 0.5f, 0);
        adBtn.gameObject.SetActive(false);

        // With a banner shown, the banners move up into the upper slot; otherwise the buttons move
        // up to -350.
        if (isShowBanner)
        {
            resultBannerArea.UpBanner();
        }

        else
        {
            UpButtons();
        }
    }

    void SetGameOverScreen()
    {
        CoinManager.instance.UpdateCoinUI(GameManager.instant.gettingCoin, coinImg.transform.position,0.5f, 0.7f);
        GetComponent<Animator>().PlayInFixedTime("GameOver", 0);
        // Score reporting is skipped in test mode; score here is the displayed value once the
        // count-up has finished.
        if (!YCLib.Sdb.SdbManager.GetSdbOrNull<CommonSetting>().isTestMode)
        {
            Singleton<GameServiceManager>.Instance.ReportHighScore(GameManager.instant.gameMode == GAME_MODE.ENDLESS ? RANKING_TYPE.ENDLESS : RANKING_TYPE.STAGE, score);
        }
        
    }

    public void ShowRanking()
    {
        switch (GameManager.instant.gameMode)
        {
            case GAME_MODE.ENDLESS:
                Singleton<GameServiceManager>.Instance.ShowHighScoreRanking(RANKING_TYPE.ENDLESS);
                break;
            case GAME_MODE.STAGE:
                Singleton<GameServiceManager>.Instance.ShowHighScoreRanking(RANKING_TYPE.STAGE);
                break;
        }
    }

    public void UpButtons()
    {
        for (var i = 0; i < buttons.Length; ++i)
        {
            buttons[i].localPosition = new Vector3(buttons[i].localPosition.x, -350);
        }
    }

    public void SetReview()
    {
        // Asks for a rating once, after at least 10 games, and saves the flag so that the request
        // is not repeated.
        if (GameDataManager.userInfoCache.gameCnt >= 10 && !GameDataManager.userInfoCache.isReview)
        {
            Singleton<NotificationManager>.Instance.TestRateApp();
            GameDataManager.userInfoCache.isReview = true;
            GameDataManager.Instance.SaveUserCache();
        }
    }
}
