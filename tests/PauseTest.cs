using UnityEngine;
using Xunit;

public class PauseTest : GameTest
{
    [Fact]
    public void PauseStopsTimeAndResumeRunsIt()
    {
        Run("click PlayEndless", "wait 1", "tap 300", "wait 0.3", "click Pause");
        Assert.Contains("popups: STOP", Show());
        Assert.Equal(0f, Time.timeScale);
        float score = GameManager.instant.score;
        Vector3 ball = GameManager.instant.player.transform.position;
        Transform lava = GameManager.instant.camMove.lava;
        float lavaY = lava.position.y;
        Run("wait 1");
        Assert.Equal(score, GameManager.instant.score);
        Assert.Equal(ball, GameManager.instant.player.transform.position);
        Assert.Equal(lavaY, lava.position.y);

        Run("click Resume");
        Assert.Contains("popups:\n", Show());
        Assert.Equal(1f, Time.timeScale);
        Run("wait 0.5");
        Assert.NotEqual(ball, GameManager.instant.player.transform.position);
        Assert.True(lava.position.y > lavaY);
    }

    [Fact]
    public void HomeLeavesPauseForTheTitleWithTimeRunning()
    {
        Run("click PlayEndless", "wait 1", "tap 300", "wait 0.3", "click Pause", "click Home");
        Assert.Equal(SCENE_KIND.MAIN, SceneManager.instant.currentScene);
        Assert.Empty(PopupManager.instance.popupList);
        Assert.Equal(1f, Time.timeScale);
    }
}
