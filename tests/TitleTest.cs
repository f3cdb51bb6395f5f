/*
 * Checks that the title screen reacts to user data. The draw notice appears once coins reach 100
 * but not at 99. The ball shows the equipped skin's sprite with its backlight. The remove-ad
 * button disappears after a paid purchase and stays gone after a restart.
 */
using Xunit;

public class TitleTest : GameTest
{
    [Fact]
    public void DrawNoticeOnceCoinsReachTheCost()
    {
        GameDataManager.userInfoCache.coin = 99;
        Assert.DoesNotContain("DrawNotice", Run("wait 0.1", "show"));
        GameDataManager.userInfoCache.coin = 100;
        Assert.Contains("text DrawNotice", Run("wait 0.1", "show"));
    }

    [Fact]
    public void TitleBallWearsTheEquippedSkin()
    {
        GameDataManager.userInfoCache.playerSpriteIndex = 7;
        GameDataManager.Instance.SaveUserCache();
        Start();
        string screen = Show();
        Assert.Contains("sprite ball_7 0.0 2.0", screen);
        Assert.Contains("sprite backlight_green 0.0 2.0", screen);
    }

    [Fact]
    public void RemoveAdButtonHidesOnceAdsAreRemoved()
    {
        Assert.Contains("button RemoveAd", Run("click RemoveAd", "show"));
        BillingManager2.Instance.PayNextPurchase();
        // The first click was unpaid, so the button stayed; PayNextPurchase lets this second click
        // go through and hide it.
        Assert.DoesNotContain("button RemoveAd", Run("click RemoveAd", "show"));
        Start();
        Assert.DoesNotContain("button RemoveAd", Show());
    }
}
