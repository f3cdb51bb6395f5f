/*
 * Main menu scene driven by SceneManager through the ISCene calls. Init resets the menu on every
 * visit: it hides the ad removal button once ads are removed, stops camera following, restarts the
 * demo ball, shows the endless high score and plays the "Start" animation. Picking a scene only
 * records it and plays the "Main" animation. The actual switch happens when ChangeSceneForAnimator
 * is called. isStart blocks further picks until the next Init.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using YCLib.Patterns;
using YCLib.Sdb;
public class MainMenu : MonoBehaviour, ISCene
{
    public MainPlayer clonePlayer;
    public Animator myAnim;
    public Transform volcano;
    public Background[] backgrounds;
    public Text bestScore;
    public SCENE_KIND changeScene;
    public GameObject adRemoveBtn;
    public GameObject notice;
    bool isStart;



    #region Init
    void ISCene.PreInit()
    {
        // Hides the lava in test mode. Init repeats this so that a flag toggled earlier is applied
        // on each visit.
        GameManager.instant.camMove.lava.gameObject.SetActive(!SdbManager.GetSdbOrNull<CommonSetting>().isTestMode);
    }

    void ISCene.Init()
    {
        adRemoveBtn.gameObject.SetActive(!GameDataManager.userInfoCache.isRemovedAd);
        isStart = false;
        GameManager.instant.camMove.enabled = false;
        clonePlayer.Init();
        volcano.position = new Vector3(0, GameManager.instant.camMove.lavaCamBetween);
        // High scores are indexed by game mode, and the menu always shows the endless score.
        bestScore.text = I2.Loc.ScriptLocalization.best + " : " + GameDataManager.userInfoCache.highScore[(int)GAME_MODE.ENDLESS].ToString();
        for (int i = 0; i < backgrounds.Length; i++)
        {
            backgrounds[i].Init();
        }
        GameManager.instant.camMove.lava.gameObject.SetActive(!SdbManager.GetSdbOrNull<CommonSetting>().isTestMode);
        Singleton<AdManager>.Instance.ShowBanner(false);
        myAnim.Play("Start");

    }
    void ISCene.Release()
    {

    }
    #endregion

    #region Function

    private void Update()
    {
        // Checked every frame, so the notice appears as soon as coins reach the gacha cost. For
        // example, 100 coins with a cost of 100 shows it.
        notice.SetActive(GameDataManager.userInfoCache.coin >= SdbManager.GetSdbOrNull<CommonSetting>().gachaCost);
    }

    /// <summary>
    /// Only the first pick counts until Init clears isStart, so repeated taps cannot change the
    /// recorded scene. The int argument is cast to SCENE_KIND.
    /// </summary>
    public void ChangeScene(int scene)
    {
        if (!isStart)
        {
            myAnim.Play("Main");
            isStart = true;
            changeScene = (SCENE_KIND)scene;

        }

    }

    public void SetGameMode(int i)
    {
        // Player reads this mode when it reaches a goal, to decide between a stage clear and the
        // next endless level.
        GameManager.instant.gameMode = (GAME_MODE)i;
    }

    public void ChangeSceneForAnimator()
    {
        SceneManager.instant.ChangeScene(changeScene);
    }

    public void TestModeBtn()
    {
        // Flips the flag on the shared loaded asset, so Player's enemy checks and later scene
        // Inits see the new value.
        SdbManager.GetSdbOrNull<CommonSetting>().isTestMode = !SdbManager.GetSdbOrNull<CommonSetting>().isTestMode;
        GameManager.instant.camMove.lava.gameObject.SetActive(!SdbManager.GetSdbOrNull<CommonSetting>().isTestMode);
    }
    delegate void MainDelgate();
    #endregion
}
