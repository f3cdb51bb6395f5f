/*
 * Checks the title screen after a restart with highScore {7, 42}. Best shows 42 from slot 1, coins
 * start at 0, the remove-ad button shows, and no draw notice appears.
 */
using Xunit;

public class StartTest : GameTest
{
    [Fact]
    public void TitleShowsBestScoreCoinsAndRemoveAds()
    {
        GameDataManager.userInfoCache.highScore = new[] { 7, 42 };
        GameDataManager.Instance.SaveUserCache();
        Start();
        string screen = Show();
        Assert.Contains("scene: MAIN", screen);
        Assert.Contains("text BestScore: Best : 42", screen);
        Assert.Contains("text Coin: 0", screen);
        Assert.Contains("button RemoveAd", screen);
        Assert.Contains("sprite ball_0 0.0 2.0", screen);
        Assert.DoesNotContain("DrawNotice", screen);
    }
}
