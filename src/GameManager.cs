/*
 * Runs one play session in which the player moves upward ahead of lava. The scene framework calls
 * PreInit and then Init, and FixedUpdate checks on every physics tick for death, scoring, the lava
 * warning and passing the high score. The score is stored as a float, and its setter sends the
 * truncated value to the UI. On death the game offers one continue per run or goes to the
 * game-over scene, and ContinueGame resumes the same run. GameClear resets the block pools and the
 * camera for the next level, while NextLevel only extends the existing block field.
 */
using DG.Tweening;
using UnityEngine;
using YCLib.Patterns;
using UnityEngine.UI;

public class GameManager : MonoBehaviour, ISCene
{
    /// <summary>
    /// Assigned in PreInit, so it is unset before the scene's PreInit runs.
    /// </summary>
    public static GameManager instant;
    public ControlManager controlManager;
    public CameMove camMove;
    public BlockManager blockManager;
    public InGameUI inGameUI;

    public GAME_MODE gameMode;

    public int level = 1;

    public Transform cam;
    public Player player;
    public LevelSetting levelSetting;

    public GameObject tutorial;

    private float _score = 0;
    public float score { get { return _score; } 
        // The UI gets the value truncated to an int, so 3.7 shows as 3.
        set { 
            _score = value; 
            inGameUI.SetScore((int)_score); 
        } 
    }

    public int gettingCoin = 0;

    private bool isContinue = false;
    private bool isDead = false;

    private bool overHighScore = false;

    public bool isFever = false;
    public Vector2 feverPlace;

    public GameObject highScoreTxt;

    public int addVal = 0;

    [HideInInspector]
    public bool scoreStop = false;

    /// <summary>
    /// Holds the whole-number camera height that last earned an ENDLESS point.
    /// </summary>
    int prevCamY = 0;

    public int combo = 0;
    public int comoboLevel = 0;

    public CanvasGroup tutorialUI;

    void ISCene.PreInit()
    {
        Application.targetFrameRate = 60;
        instant = this;
        camMove.PreInit();
        blockManager.PreInit();
        player.PreInit();
        inGameUI.PreInit();
    }

    private void FixedUpdate()
    {
        // The isDead guard makes death handling run once per death, and ContinueGame clears it.
        if (player.CheckDead() && !isDead)
        {
            player.ResetCombo();
            inGameUI.OffWarning();
            // A continue is offered only if none was used this run, a rewarded ad is loaded and
            // the network is reachable. Otherwise a rewarded ad load is requested and the
            // game-over scene follows.
            if (!isContinue && AdManager.Instance.isLoadedRV && Application.internetReachability != NetworkReachability.NotReachable)
            {
                PopupManager.instance.OnPopup(POPUP_KIND.CONTINUE);
                
            }
            else
            {
                if (!AdManager.Instance.isLoadedRV)
                {
                    AdManager.Instance.LoadedRV();
                }
                SceneManager.instant.ChangeScene(SCENE_KIND.GAME_OVER);
            }
            
            CoinManager.instance.OnCoinBar();
            camMove.isLavaStop = true;
            isDead = true;
            

        }
        if(gameMode == GAME_MODE.STAGE)
        {
            // In STAGE mode, once the camera reaches the int-truncated createDistance, scoring
            // stops and the camera ends.
            if (camMove.transform.position.y >= (int)blockManager.createDistance)
            {
                instant.scoreStop = true;
                camMove.EndCam();
            }

            // Thresholds are used up from the front, at most one per tick. Each is worth level
            // points, so at level 3, passing two thresholds adds 6 over two ticks.
            if(blockManager.scoreDistanceList.Count > 0)
            {
                if (player.transform.position.y > blockManager.scoreDistanceList[0])
                {
                    blockManager.scoreDistanceList.RemoveAt(0);
                    score += level;
                }
            }
            
        }
        // With prevCamY at 4 and the camera at y 5.2, the score gains 1 and prevCamY becomes 5.
        // Only one point is added per tick, however far the camera jumped.
        if(prevCamY + 1 <= cam.localPosition.y && !scoreStop && gameMode == GAME_MODE.ENDLESS)
        {
            prevCamY = (int)cam.localPosition.y;
            score += 1;
        }

        // Shows the warning while a living player is less than 5 units above the lava.
        if (player.transform.position.y - camMove.lava.transform.position.y < 5 && !isDead)
        {
            inGameUI.OnWarning();
        }
        else
        {
            inGameUI.OffWarning();
        }

        // Fires only when an earlier nonzero high score exists, and overHighScore limits it to
        // once per run.
        if(score >= GameDataManager.userInfoCache.highScore[(int)gameMode] && GameDataManager.userInfoCache.highScore[(int)gameMode] != 0 && !overHighScore )
        {
            highScoreTxt.SetActive(true);
            SoundManager.Instance.PlayEffect(EffectSound.HighScore);
            overHighScore = true;
        }
        

    }

    void ISCene.Init()
    {
        Init();
        AdManager.Instance.ShowBanner(true);
    }

    void ISCene.Release()
    {
        cam.transform.position = new Vector3(0, 0, -10);
        camMove.enabled = false;
    }

    public void Init()
    {
        if (!GameDataManager.userInfoCache.isPlayedTutorial)
        {
            tutorial.SetActive(true);
            GetComponent<Animator>().speed = 0;
        }
        score = 0;
        gettingCoin = 0;

        // Distances are reset before blockManager.Init rebuilds the field.
        blockManager.createDistance = 9;
        blockManager.preCreateDis = 9;

        // All pooled blocks and coins are returned so the new field starts empty.
        blockManager.blockObjPool.PushAll();
        blockManager.coinObjPool.PushAll();

        if(gameMode == GAME_MODE.ENDLESS)
        {
            level = 1;
            
            // The integer Random.Range excludes its maximum, so this gives 0 to 3. Before the
            // tutorial is played, addVal keeps its previous value.
            if(GameDataManager.userInfoCache.isPlayedTutorial)
                addVal = Random.Range(0, 4);
        }
        else if(gameMode == GAME_MODE.STAGE)
        {
            level = GameDataManager.userInfoCache.maxLevel;
            addVal = 0;
        }

        scoreStop = false;

        isContinue = false;
        overHighScore = false;
        isDead = false;

        highScoreTxt.SetActive(false);

        if (GameDataManager.userInfoCache.leftFeverTime <= 0 && gameMode == GAME_MODE.ENDLESS){
            // iy is 2 or 3, and ix ranges from 1 to 3 when iy is 3, otherwise 1 to 2.
            var iy = Random.Range(2, 4);
            var ix = Random.Range(1, iy == 3 ? 4 : 3);
            if (iy == 1 && ix == 1) ix = 2;
            isFever = true;
        
            feverPlace = new Vector2Int(iy, ix);
        }
        else {
            isFever = false;
        } 
        
        camMove.Init();
        player.Init();
        player.psManager.Init(GameDataManager.userInfoCache.playerSpriteIndex);
        player.ResetCombo();
        controlManager.Init();
        blockManager.Init();
        inGameUI.Init();
        tutorialUI.gameObject.SetActive(true);

        prevCamY = 0;

        camMove.enabled = true;

        CoinManager.instance.OffCoinBar();
    }

    public void GameClear()
    {
        level += 1;
        blockManager.createDistance = 9;
        blockManager.blockObjPool.PushAll();
        blockManager.coinObjPool.PushAll();

        scoreStop = false;
        gettingCoin = 0;

        // addVal also picks the background after a clear.
        CameMove.SetCurrentBackgroundIndex(addVal);

        camMove.Init();
        player.Init();
        controlManager.Init();
        blockManager.Init();
        inGameUI.NextLevel();
        CoinManager.instance.OffCoinBar();
        prevCamY = 0;
    }

    public void NextLevel()
    {
        level += 1;
        camMove.ChangeBackground();
        // The pools are kept and the field is extended, so 9 becomes 24.
        blockManager.createDistance += 15;
        blockManager.Init();
        CoinManager.instance.OffCoinBar();
        inGameUI.NextLevel();
    }
    public void ContinueGame()
    {
        // Marking the continue as used blocks a second continue popup in this run.
        isContinue = true;
        isDead = false;
        player.Continue();
        player.SetBoom();
        // The player respawns at the camera's position with z set to 0.
        var lastPos = camMove.transform.position;
        lastPos.z = 0;
        player.transform.position = lastPos;
        scoreStop = false;
        CoinManager.instance.OffCoinBar();
        camMove.ResetLava();
        SoundManager.Instance.PlayEffect(EffectSound.Revive);
    }
}
