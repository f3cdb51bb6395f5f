/*
 * Drives the in-game score text, level text, warning and clear objects, each shown or hidden on
 * request. The level text reads GameManager.instant.level when NextLevel runs, so it shows the
 * level as of the last call. GameClear hands control back to GameManager after its pause.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class InGameUI : MonoBehaviour
{
    public Text scoreTxt;
    public Text comboTxt;
    public Text levelTxt;
    public GameObject warning;
    public GameObject clear;
    public StageUI stageUI;

    public void PreInit()
    {
        warning.SetActive(false);
        clear.SetActive(false);
    }

    public void Init()
    {
        clear.SetActive(false);
        NextLevel();
    }

    public void SetScore(int score)
    {
        scoreTxt.text = score.ToString();
    }

    public void OnWarning()
    {
        warning.SetActive(true);
    }

    public void OffWarning()
    {
        warning.SetActive(false);
    }

    public void NextLevel()
    {
        levelTxt.text = "Level " + GameManager.instant.level;
    }

    /// <summary>
    /// Shows the clear for a second, then the next stage starts.
    /// </summary>
    public void GameClear()
    {
        StartCoroutine(GameClearRoutine());
    }

    IEnumerator GameClearRoutine()
    {
        clear.SetActive(true);
        yield return new WaitForSeconds(1f);
        // The clear is hidden before GameManager.instant.GameClear runs, so the next stage begins
        // without it on screen.
        clear.SetActive(false);
        GameManager.instant.GameClear();
    }
}
