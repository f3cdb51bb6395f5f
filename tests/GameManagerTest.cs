/*
 * Exercises GameManager directly. Play starts a mode from the menu, and Step sets the camera
 * height and calls the private FixedUpdate once, so score and high-score logic can be checked
 * frame by frame. Die ends a run. The tests cover the continue offer that needs a loaded video,
 * scoring by height, when and where fever is placed, fever filling the coin cells and setting the
 * fever timer, and the high-score banner.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class GameManagerTest : GameTest
{
    GameManager Play(string button)
    {
        Run("click " + button, "wait 0.5");
        return GameManager.instant;
    }

    void Step(GameManager game, float camY)
    {
        // Only the y value changes between steps, which is what the score is taken from.
        game.cam.position = new Vector3(0, camY, -10);
        Call(game, "FixedUpdate");
    }

    void Die()
    {
        Run("tap", "wait 0.3", "touch Enemy", "wait 1.2");
    }

    [Fact]
    public void ContinueOfferedOncePerRunWithLoadedVideo()
    {
        // With no video loaded, the first death goes straight to game over and a video is then
        // loaded, so the next run offers continue.
        AdManager.Instance.isLoadedRV = false;
        Run("click PlayEndless", "wait 0.5");
        Die();
        Assert.Equal(SCENE_KIND.GAME_OVER, SceneManager.instant.currentScene);
        Assert.Empty(PopupManager.instance.popupList);
        Assert.True(AdManager.Instance.isLoadedRV);

        Run("wait 1", "click Again", "wait 0.5");
        Die();
        Run("wait 1");
        Assert.Equal(new[] { POPUP_KIND.CONTINUE }, PopupManager.instance.popupList);
    }

    [Fact]
    public void HeightScoresOnePointPerUnitUntilStopped()
    {
        GameManager game = Play("PlayEndless");
        // Camera heights and scores: 0.9 gives 0, 1 gives 1, 1.9 stays at 1, and 2.3 gives 2.
        Step(game, 0.9f);
        Assert.Equal(0, game.score);
        Step(game, 1f);
        Assert.Equal(1, game.score);
        Step(game, 1.9f);
        Assert.Equal(1, game.score);
        Step(game, 2.3f);
        Assert.Equal(2, game.score);
        // scoreStop holds the score even though the camera rises to 3.5.
        game.scoreStop = true;
        Step(game, 3.5f);
        Assert.Equal(2, game.score);
    }

    [Fact]
    public void FeverPlacedOnlyWhenDueInEndless()
    {
        GameManager game = Play("PlayEndless");
        // A zero fever timer makes every endless Init place fever.
        GameDataManager.userInfoCache.leftFeverTime = 0;
        HashSet<Vector2> places = new HashSet<Vector2>();
        // Sixty Inits on the seeded random state must between them reach exactly the five places
        // listed and no others.
        for (int i = 0; i < 60; i++)
        {
            game.Init();
            Assert.True(game.isFever);
            places.Add(game.feverPlace);
        }
        Assert.True(places.SetEquals(new[] { new Vector2(2, 1), new Vector2(2, 2), new Vector2(3, 1), new Vector2(3, 2), new Vector2(3, 3) }));
        // Stage mode and a running timer each rule out fever.
        game.gameMode = GAME_MODE.STAGE;
        game.Init();
        Assert.False(game.isFever);
        game.gameMode = GAME_MODE.ENDLESS;
        GameDataManager.userInfoCache.leftFeverTime = 1;
        game.Init();
        Assert.False(game.isFever);
    }

    [Fact]
    public void FeverSectionFillsEveryCoinCell()
    {
        GameManager game = Play("PlayEndless");
        BlockManager blocks = game.blockManager;
        game.isFever = true;
        game.feverPlace = new Vector2(2, 1);
        for (int i = 0; i < 20 && !blocks.goal[1].gameObject.activeSelf; i++)
        {
            Climb(1);
        }
        // Before the fever section the coins stay within twice the level's coin count, and the
        // timer has been set to 3.
        Assert.InRange(blocks.coinObjPool.PopList.Count, 1, 2 * blocks.currentLevelData.coinCnt);
        Assert.Equal(3, GameDataManager.userInfoCache.leftFeverTime);
        Run("touch Goal");
        // After the goal the fever section fills every coin cell, which gives over 100 coins, and
        // the timer becomes 30.
        Climb(5);
        Assert.True(blocks.coinObjPool.PopList.Count > 100);
        Assert.Equal(30, GameDataManager.userInfoCache.leftFeverTime);
    }

    [Fact]
    public void HighScoreBannerOncePerRunNeverForZeroBest()
    {
        GameManager game = Play("PlayEndless");
        // With the endless best still at 0, no score raises the banner.
        game.score = 5;
        Step(game, 0f);
        Assert.False(game.highScoreTxt.activeSelf);
        // Index 1 holds the endless best: 9 against 10 shows nothing, and reaching 10 exactly
        // shows the banner.
        GameDataManager.userInfoCache.highScore[1] = 10;
        game.score = 9;
        Step(game, 0f);
        Assert.False(game.highScoreTxt.activeSelf);
        game.score = 10;
        Step(game, 0f);
        Assert.True(game.highScoreTxt.activeSelf);
        // Once the banner has shown, a higher score in the same run does not show it again, and
        // HighScore plays only once; Init resets this.
        game.highScoreTxt.SetActive(false);
        game.score = 11;
        Step(game, 0f);
        Assert.False(game.highScoreTxt.activeSelf);
        Assert.Single(SoundManager.Instance.sfxSource.played, "HighScore");
        game.Init();
        game.score = 10;
        Step(game, 0f);
        Assert.True(game.highScoreTxt.activeSelf);
    }
}
