/*
 * Runs the countdown shown when a run ends. Init starts a coroutine that drains a fill image over
 * continueTime seconds, shows the whole-second count and reveals the no-thanks button in the last
 * four seconds. Pressing continue asks AdManager for a reward video. Continue, once called,
 * resumes the game and sets isContinue before closing. Release runs on every close through
 * PopupManager and changes to the game-over scene unless isContinue was set, so both a timeout and
 * a failed ad end the run.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ContinuePopup : MonoBehaviour, IPopup
{
    public float continueTime;

    [SerializeField] Text continueCostTxt;
    [SerializeField] Text countDownTxt;

    [SerializeField] Image fillImage;

    public GameObject noThanksBtn;

    bool isContinue = false;

    public bool IsPause { get; set; }

    SceneManager sceneManager;

    void IPopup.PreInit()
    {
        sceneManager = SceneManager.instant;
        Instance = this;
    }

    void IPopup.Init()
    {
        IsPause = false;
        isContinue = false;

        noThanksBtn.SetActive(false);
        StartCoroutine(ContinueTimeRoutine());
        // Each opening rebinds the ad listener's not-completed callback to this popup, so an
        // unfinished continue ad closes it and leads to game over.
        AdManager.Instance.adListener.OnNotCompletedContinueReward = FailedContinue;
    }

    void IPopup.Release()
    {
        IsPause = false;
        StopAllCoroutines();

        if (!isContinue)
        {
            sceneManager.ChangeScene(SCENE_KIND.GAME_OVER);
        }
    }

    IEnumerator ContinueTimeRoutine()
    {
        float currTime = continueTime;
        int countCheck = (int)continueTime;

        while (currTime > 0f)
        {
            // Time runs down only while IsPause is false, but the fill and texts still refresh
            // every frame.
            if (!IsPause)
            {
                currTime -= Time.deltaTime;
            }
            
            fillImage.fillAmount = currTime / continueTime;

            // countCheck starts at the whole part of continueTime and steps down each time
            // currTime drops below it; with continueTime 5.5, "5" appears once the time is under
            // 5, then "4" under 4, and so on.
            if (countCheck > currTime)
            {
                countDownTxt.text = countCheck.ToString();
                countCheck--;
            }

            if (currTime <= 4f && !noThanksBtn.activeInHierarchy)
            {
                noThanksBtn.SetActive(true);
            }

            yield return null;
        }

        // Release goes on to game over, since isContinue is still false.
        PopupManager.instance.OffPopup(POPUP_KIND.CONTINUE);
    }

    public static ContinuePopup Instance;

    public void Continue()
    {
        // _Continue runs after a 0.1 s Invoke, measured in scaled time.
        Invoke("_Continue", 0.1f);
    }

    void _Continue()
    {   
        Debug.Log("[DB] CONTINUE START!!");
        GameManager.instant.ContinueGame();
        Debug.Log("[DB] ContinueGame() COMPLETE!!");
        // This flag must be set before OffPopup, because OffPopup runs Release, which would
        // otherwise switch to game over.
        isContinue = true;
        PopupManager.instance.OffPopup( POPUP_KIND.CONTINUE );
        Debug.Log("[DB] CONTINUE COMPLETE!!");
    }

    public void OnPressCotinueBtn()
    {
        AdManager.Instance.ShowRewradVideo(RewardPlacement.ContinueReward);
    }

    public void FailedContinue()
    {
        PopupManager.instance.OffPopup( POPUP_KIND.CONTINUE );
    }
}
