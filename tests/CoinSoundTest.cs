/*
 * Checks coin handling: UpdateCoinUI stores the new total in the cached user info at once, while
 * the bar's text counts up only after a delay. It also checks that the bar hides and reappears
 * after its delay, and that effect sounds follow the SFX flag.
 */
using UnityEngine;
using Xunit;

public class CoinSoundTest : GameTest
{
    [Fact]
    public void CoinsSaveAtOnceAndTheBarCountsAfterItsDelay()
    {
        // The waits below read the bar at 0.15, 0.35 and 0.75 seconds: it shows 0, then a value
        // short of 150, then 150.
        CoinManager.instance.UpdateCoinUI(150, Vector3.zero, 0.5f, 0.2f);
        Assert.Equal(150, GameDataManager.userInfoCache.coin);
        Run("wait 0.15");
        Assert.Equal("0", CoinManager.instance.coinTxt.text);
        Run("wait 0.2");
        Assert.NotEqual("150", CoinManager.instance.coinTxt.text);
        Run("wait 0.4");
        Assert.Equal("150", CoinManager.instance.coinTxt.text);
        // Without the delay arguments a deduction shows within 0.1 s: 150 - 100 = 50.
        CoinManager.instance.UpdateCoinUI(-100);
        Run("wait 0.1");
        Assert.Equal("50", CoinManager.instance.coinTxt.text);

        // A restart on the same prefs file shows that the total was saved and that the bar shows
        // it on load.
        Start();
        Assert.Equal(50, GameDataManager.userInfoCache.coin);
        Assert.Equal("50", CoinManager.instance.coinTxt.text);
    }

    [Fact]
    public void CoinBarHidesAndShowsAfterItsDelay()
    {
        CoinManager.instance.OffCoinBar();
        Assert.DoesNotContain("text Coin:", Show());
        CoinManager.instance.OnCoinBar(0.2f);
        Assert.DoesNotContain("text Coin:", Run("wait 0.1", "show"));
        Assert.Contains("text Coin: 0", Run("wait 0.2", "show"));
    }

    [Fact]
    public void EffectsFollowTheSoundFlag()
    {
        AudioSource sfx = SoundManager.Instance.sfxSource;
        SoundManager.Instance.SetSound(SoundType.SFX, false);
        SoundManager.Instance.PlayEffect(EffectSound.GetBall);
        Assert.DoesNotContain("GetBall", sfx.played);
        SoundManager.Instance.SetSound(SoundType.SFX, true);
        SoundManager.Instance.PlayEffect(EffectSound.GetBall);
        Assert.Contains("GetBall", sfx.played);
    }
}
