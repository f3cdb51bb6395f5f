/*
 * Drives the endless game through scripted Run commands to check the pause popup. While paused,
 * Time.timeScale is 0, and score, ball and lava stay still over a simulated second; Resume
 * restores scale 1 and motion. The second test goes Home from pause and checks that the title
 * scene comes back with time running and that a new game can start.
 */
using UnityEngine;
using Xunit;

public class PauseTest : GameTest
{
    [Fact]
    public void PauseStopsTimeAndResumeRunsIt()
    {
        // The tap before pausing sets the ball moving, so an unchanged position after the wait
        // shows the pause froze it.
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
        // An empty popup list prints as "popups:" followed directly by a newline.
        Assert.Contains("popups:\n", Show());
        Assert.Equal(1f, Time.timeScale);
        Run("wait 0.5");
        Assert.NotEqual(ball, GameManager.instant.player.transform.position);
        Assert.True(lava.position.y > lavaY);
    }

    [Fact]
    public void HomeLeavesPauseForTheTitleWithTimeRunning()
    {
        Run("click PlayEndless", "wait 1");
        Climb(4);
        // Climbing first moves the camera up, so its later reset to (0, 0, -10) at the title can
        // be seen.
        Assert.True(Camera.main.transform.position.y > 5f);
        Run("click Pause", "click Home", "wait 0.1");
        Assert.Equal(SCENE_KIND.MAIN, SceneManager.instant.currentScene);
        Assert.Empty(PopupManager.instance.popupList);
        Assert.Equal(1f, Time.timeScale);
        // The game scene is released and the title's Init lets a new game start again.
        Assert.Equal(new Vector3(0, 0, -10), Camera.main.transform.position);
        Assert.False(GameManager.instant.camMove.enabled);
        Assert.False(GameManager.instant.gameObject.activeSelf);
        Assert.Contains("scene: INGAME", Run("click PlayEndless", "wait 1", "show"));
    }
}
