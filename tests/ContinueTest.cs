/*
 * Covers the offer to continue after a death in endless mode. The popup counts down from 5 and
 * shows NoThanks only after a second has passed. A watched video revives the ball once per run,
 * and each way of declining ends the game exactly once and pays its coins. Die taps, touches an
 * enemy and waits past the death delay.
 */
using UnityEngine;
using Xunit;

public class ContinueTest : GameTest
{
    void Die()
    {
        Run("tap 300", "wait 0.3", "touch Enemy", "wait 1.1");
    }

    [Fact]
    public void VideoRevivesOnceThenDeathEndsTheGame()
    {
        Run("click PlayEndless", "wait 1");
        Die();
        string screen = Show();
        Assert.Contains("popups: CONTINUE", screen);
        Assert.Contains("text CountDown: 5", screen);
        Assert.DoesNotContain("NoThanks", screen);
        screen = Run("wait 1", "show");
        Assert.Contains("text CountDown: 4", screen);
        Assert.Contains("button NoThanks", screen);

        // Kept before continuing, so the test can check that this same ball object comes back.
        Player ball = GameManager.instant.player;
        Run("click Continue", "wait 0.2");
        Assert.Contains("popups:\n", Show());
        Assert.True(ball.gameObject.activeSelf);
        Vector3 cam = Camera.main.transform.position;
        // Revival places the ball at the camera's x and y.
        Assert.Equal(new Vector2(cam.x, cam.y), (Vector2)ball.transform.position);
        // Touch input stays off for a short time after revival and is back within 0.6 s.
        Assert.False(GameManager.instant.controlManager.isPossibleTouch);
        Run("wait 0.6");
        Assert.True(GameManager.instant.controlManager.isPossibleTouch);
        Assert.Equal(0.38f, ball.transform.localScale.x, 3);

        // A second death in the same run skips the offer and goes straight to game over, counting
        // one game.
        Die();
        Assert.Equal(SCENE_KIND.GAME_OVER, SceneManager.instant.currentScene);
        Assert.Empty(PopupManager.instance.popupList);
        Assert.Equal(1, GameDataManager.userInfoCache.gameCnt);

        // A new run offers it again.
        Run("wait 1", "click Again", "wait 0.5");
        Die();
        Assert.Equal(new[] { POPUP_KIND.CONTINUE }, PopupManager.instance.popupList);
    }

    [Fact]
    public void NoThanksTimeoutOrUnfinishedVideoEndTheGameOnce()
    {
        Run("click PlayEndless", "wait 1");
        string[][] ends = { new[] { "wait 1", "click NoThanks" }, new[] { "wait 5.1" }, new[] { "click Continue" } };
        for (int i = 0; i < ends.Length; i++)
        {
            // Each ending earns 2 coins, so after i + 1 endings the paid total is 2(i + 1), which
            // shows that no ending pays twice.
            GameManager.instant.gettingCoin = 2;
            Die();
            if (i == 2)
            {
                // The third ending accepts the video but leaves it unfinished, which must end the
                // game just as declining does.
                AdManager.Instance.LeaveNextVideoUnfinished();
            }
            Run(ends[i]);
            Run("wait 0.2");
            Assert.Equal(SCENE_KIND.GAME_OVER, SceneManager.instant.currentScene);
            Assert.Empty(PopupManager.instance.popupList);
            // Waiting 5 more seconds confirms that no second game-over count arrives late.
            Run("wait 5");
            Assert.Equal(i + 1, GameDataManager.userInfoCache.gameCnt);
            Assert.Equal(2 * (i + 1), GameDataManager.userInfoCache.coin);
            Run("click Again");
        }
    }
}
