using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The coin bar. Every change of the player's coins goes through UpdateCoinUI, which saves at once.
/// </summary>
public class CoinManager : MonoBehaviour
{
    public static CoinManager instance;

    public GameObject coinBar;
    public Text coinTxt;

    int shownCoin;
    Tween countTween;

    void Awake()
    {
        instance = this;
    }

    public void OnCoinBar(float delay = 0f)
    {
        SetCoinText(GameDataManager.userInfoCache.coin);
        Invoke("ShowCoinBar", delay);
    }

    void ShowCoinBar()
    {
        coinBar.SetActive(true);
    }

    public void OffCoinBar()
    {
        coinBar.SetActive(false);
    }

    /// <summary>
    /// Adds amount (a negative amount spends), saves, and counts the bar up or down to the new
    /// total over duration after delay. from, where the coins come from on the screen, has no
    /// effect to place here.
    /// </summary>
    public void UpdateCoinUI(int amount, Vector3 from = default(Vector3), float duration = 0f, float delay = 0f)
    {
        GameDataManager.userInfoCache.coin += amount;
        GameDataManager.Instance.SaveUserCache();

        if (countTween != null)
        {
            countTween.Kill();
        }
        countTween = DOTween.To(() => shownCoin, SetCoinText, GameDataManager.userInfoCache.coin, duration).SetDelay(delay);
    }

    void SetCoinText(int coin)
    {
        shownCoin = coin;
        coinTxt.text = coin.ToString();
    }
}
