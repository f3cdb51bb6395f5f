/*
 * Scripts clicks, taps and back presses against the running game and checks where back leads. Open
 * popups close newest first, and the title quits only once none are left. In game, back opens the
 * stop popup at time scale 0 and closes it at 1. From game over and from the ball shop, back
 * returns to the main scene.
 */
using UnityEngine;
using Xunit;

public class BackKeyTest : GameTest
{
    [Fact]
    public void TitleQuitsOncePopupsAreClosedTopFirst()
    {
        // Store opened last, so the first back closes it and leaves only Setting.
        Run("click Setting", "click Store", "back");
        Assert.Equal(new[] { POPUP_KIND.SETTING }, PopupManager.instance.popupList);
        Run("back");
        Assert.Empty(PopupManager.instance.popupList);
        Assert.False(EngineLoop.quit);
        Run("back");
        Assert.True(EngineLoop.quit);
        Assert.Contains("Application.Quit", log);
    }

    [Fact]
    public void InGamePausesAndBackResumes()
    {
        Run("click PlayEndless", "wait 1", "back");
        Assert.Equal(new[] { POPUP_KIND.STOP }, PopupManager.instance.popupList);
        Assert.Equal(0f, Time.timeScale);
        Run("back");
        Assert.Empty(PopupManager.instance.popupList);
        Assert.Equal(1f, Time.timeScale);
        Assert.Contains("scene: INGAME", Show());
    }

    [Fact]
    public void GameOverAndShopGoToTheTitle()
    {
        Run("click PlayEndless", "wait 1", "tap 300", "wait 0.3", "touch Volcano", "wait 3");
        Assert.Equal(new[] { POPUP_KIND.CONTINUE }, PopupManager.instance.popupList);
        // Closing the continue popup is the way to game over.
        Assert.Contains("scene: GAME_OVER", Run("back", "show"));
        Assert.Empty(PopupManager.instance.popupList);
        Assert.Contains("scene: MAIN", Run("back", "show"));
        Assert.Contains("scene: BALL_SHOP", Run("click Shop", "wait 1", "show"));
        Assert.Contains("scene: MAIN", Run("back", "show"));
        Assert.False(EngineLoop.quit);
    }
}
