/*
 * Checks the result screen after an endless or a stage run. Over dies to an enemy, declines to
 * continue and waits, and can first set the coins earned; Count tallies exact log lines. The tests
 * follow the score count-up and the coin payout, the ad bonus multiplier and which banner shows.
 * They also cover the interstitial on every third game, a single review prompt at ten games, and
 * the best score and max level for each mode.
 */
using System;
using System.Linq;
using Xunit;

public class GameOverTest : GameTest
{
    UserInfo user => GameDataManager.userInfoCache;

    /// <summary>
    /// From a run: dies, declines the continue and waits for the result to settle.
    /// </summary>
    void Over(int coins = 0)
    {
        GameManager.instant.gettingCoin = coins;
        Run("tap 300", "wait 0.3", "touch Enemy", "wait 2.1", "click NoThanks", "wait 1.2");
    }

    int Count(string line)
    {
        return log.Count(l => l == line);
    }

    [Fact]
    public void ResultCountsUpPaysCoinsAndLeadsOn()
    {
        // Two coins are touched, so the run earns 2.
        Run("click PlayEndless", "wait 1", "tap 300", "wait 0.3", "touch Coin", "touch Coin", "touch Enemy", "wait 2.1", "click NoThanks", "wait 0.1");
        int score = (int)GameManager.instant.score;
        Assert.True(score > 0);
        // Just after declining, the score reads 0 and no coins are paid; 1.1 s later the count-up
        // has finished and the 2 coins are paid.
        Assert.Contains("text Score: 0\n", Show());
        Run("wait 0.8");
        Assert.Equal(0, user.coin);
        Run("wait 0.3");
        string screen = Show();
        Assert.Contains("text Score: " + score + "\n", screen);
        Assert.Contains("text Best: Best : " + score + "\n", screen);
        // Index 0 holds the stage best and index 1 the endless best.
        Assert.Equal(new[] { 0, score }, user.highScore);
        Assert.Contains("text Level: Level 1\n", screen);
        Assert.Contains("text GetCoin: 2\n", screen);
        Assert.Contains("text CoinBonusText: x 4\n", screen);
        Assert.Equal(2, user.coin);

        Run("click CoinBonus", "wait 0.2");
        // The multiplier of 4 adds three times the earned coins: 2 + 2 × 3 = 8. The bonus button
        // then disappears.
        Assert.Equal(2 + 2 * 3, user.coin);
        Assert.DoesNotContain("CoinBonus", Show());
        Run("click Ranking");
        Assert.Contains("GameServiceManager: ENDLESS ranking, best " + score, log);
        Run("click Home");
        Assert.Equal(SCENE_KIND.MAIN, SceneManager.instant.currentScene);
    }

    [Fact]
    public void CoinBonusMultiplierFollowsCoinsEarned()
    {
        Run("click PlayEndless", "wait 1");
        // 21 coins give a x 2 bonus: 21 + 21 = 42.
        Over(21);
        Assert.Contains("text CoinBonusText: x 2\n", Show());
        Run("click CoinBonus", "wait 0.2");
        Assert.Equal(42, user.coin);

        GetCoinFromAd bonus = GameOver.Instance.adBtn;
        // Labels for each case: 6 to 20 coins give x 3, 1 to 5 give x 4, and 0 hides the button
        // and leaves the label empty.
        foreach (var (coins, label) in new[] { (20, "x 3"), (6, "x 3"), (5, "x 4"), (1, "x 4"), (0, "") })
        {
            bonus.text.text = "";
            GameManager.instant.gettingCoin = coins;
            Assert.Equal(coins > 0, bonus.IsCanShow());
            Assert.Equal(label, bonus.text.text);
        }
    }

    [Fact]
    public void BannersRotateAmongThoseThatCanShowAndDoWhatTheyOffer()
    {
        Run("click PlayEndless", "wait 1");
        string[] shown = new string[6];
        for (int game = 0; game < 6; game++)
        {
            // Games 0 and 1 have 100 coins and the rest have 99; game 4 locks the promotion for 30
            // minutes, and only game 5 has ads removed.
            user.coin = game < 2 ? 100 : 99;
            if (game == 4)
            {
                user.resetMpCoinTime = DateTime.Now.AddMinutes(30);
            }
            user.isRemovedAd = game == 5;
            Over();
            shown[game] = string.Concat(Show().Split('\n').Where(l => l.EndsWith("Banner")));
            if (game == 0)
            {
                // The store answers unpaid until the test's own call pays.
                Run("click AdRemoveBanner");
                Assert.Contains("BillingManager2: remove_ad not paid", log);
                // PayNextPurchase makes the second tap succeed, which removes ads and the banner.
                BillingManager2.Instance.PayNextPurchase();
                Run("click AdRemoveBanner");
                Assert.True(user.isRemovedAd);
                Assert.DoesNotContain("AdRemoveBanner", Show());
            }
            if (game == 1)
            {
                // Visiting the ball shop takes the place of Again; the test comes back through
                // Back and starts a new run.
                Run("click BallGachaBanner");
                Assert.Equal(SCENE_KIND.BALL_SHOP, SceneManager.instant.currentScene);
                Run("click Back", "click PlayEndless", "wait 1");
                continue;
            }
            Run("click Again");
        }
        // Expected order: ad removal, then the ball gacha with 100 coins; ad removal, then the
        // promotion with 99; ad removal while the promotion is locked; and nothing with ads
        // removed.
        Assert.Equal(new[] { "button AdRemoveBanner", "button BallGachaBanner", "button AdRemoveBanner", "button MPRewardBanner", "button AdRemoveBanner", "" }, shown);
    }

    [Fact]
    public void InterstitialEveryThirdGameUntilOneShows()
    {
        Run("click PlayEndless", "wait 1");
        string shown = "";
        for (int game = 1; game <= 7; game++)
        {
            // Ads are off for game 6, when the counter has reached 3 again.
            user.isRemovedAd = game == 6;
            // Each game adds 1 to shown if it logged an interstitial and 0 if not.
            int before = Count("AdManager: interstitial");
            Over();
            shown += Count("AdManager: interstitial") - before;
            Run("click Again");
        }
        // Game 3 shows one; game 6 would have, but ads were off, so it comes on game 7.
        Assert.Equal("0010001", shown);
    }

    [Fact]
    public void ReviewAskedOnceAfterTenGames()
    {
        // Starting from 8 games, the second game over here brings the count to ten and opens the
        // review page.
        user.gameCnt = 8;
        Run("click PlayEndless", "wait 1");
        Over();
        Run("wait 1");
        Assert.DoesNotContain(log, l => l.StartsWith("Application.OpenURL"));
        Run("click Again");
        Over();
        Run("wait 1");
        Assert.Single(log, l => l.StartsWith("Application.OpenURL"));
        // After a restart the review flag is still set, so later games do not ask again.
        Start();
        Assert.True(user.isReview);
        Run("click PlayEndless", "wait 1");
        Over();
        Run("wait 1");
        Assert.Single(log, l => l.StartsWith("Application.OpenURL"));
    }

    [Fact]
    public void BestAndMaxLevelRecordedByMode()
    {
        Run("click PlayEndless", "wait 1");
        // An endless run at level 3 leaves the max level at 1; the stage run below raises it to 3
        // and sets the stage best to 7.
        GameManager.instant.level = 3;
        Over();
        Assert.Equal(1, user.maxLevel);
        Run("click Home", "click PlayStage", "wait 1");
        GameManager.instant.level = 3;
        GameManager.instant.score = 7;
        Over();
        string screen = Show();
        Assert.Contains("text Best: Best : 7\n", screen);
        Assert.Contains("text Level: Level 3\n", screen);
        Assert.Equal(7, user.highScore[0]);
        Assert.Equal(3, user.maxLevel);
    }
}
