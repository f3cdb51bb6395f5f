/*
 * Plays endless mode through the command runner and follows a whole climb. The ball starts frozen
 * with the lava held at -13, and the first taps start its physics and the lava. Score follows
 * camera height, and the test checks coin and block hits, a bomb's countdown and blast, and the
 * level-up at the goal with the next course placed above. The second test checks that lava and
 * enemies kill the ball and that the continue popup comes only after a delay.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using YCLib.Patterns;
using YCLib.Sdb;

public class EndlessRunTest : GameTest
{
    [Fact]
    public void EndlessClimbScoresHitsAndLevelsUp()
    {
        Run("click PlayEndless", "wait 1");
        GameManager game = GameManager.instant;
        BlockManager blocks = game.blockManager;
        Player ball = game.player;
        // Before the first tap the ball's physics is off and the lava is stopped.
        Assert.False(ball.myRigid.simulated);
        Assert.True(game.camMove.isLavaStop);
        Assert.Equal(-13f, game.camMove.lava.position.y);
        // The course waits above the frozen ball: obstacles, a gate, wall needles and coins.
        Assert.All(blocks.blockObjPool.PopList, b => Assert.True(b.transform.position.y > 0));
        Assert.Contains(blocks.blockObjPool.PopList, b => b.currentBlockData != null);
        Assert.Contains(blocks.blockObjPool.PopList, b => b.gate.gameObject.activeSelf);
        Assert.Contains(blocks.blockObjPool.PopList, b => b.needles.Values.Any(n => n.gameObject.activeSelf));
        Assert.NotEmpty(blocks.coinObjPool.PopList);
        Assert.All(blocks.coinObjPool.PopList, c => Assert.True(c.position.y > 0));

        Climb(3);
        Assert.True(ball.myRigid.simulated);
        Assert.False(game.camMove.isLavaStop);
        Run("wait 1");
        float top = game.cam.position.y;
        Assert.True(top > 10f);
        // The score is the integer part of the camera's highest position.
        Assert.Equal((int)top, (int)game.score);
        Run("wait 0.3");
        // The camera does not follow the falling ball, while the lava keeps rising to within 13
        // units of that height.
        Assert.True(ball.transform.position.y < top - 1f);
        Assert.Equal(top, game.cam.position.y);
        Assert.True(game.camMove.lava.position.y > top - 13f);

        Assert.Contains("text coinTxt: +1", Run("touch Coin", "show"));
        Assert.Equal(1, game.gettingCoin);
        Run("touch Block");
        // A block hit takes exactly one particle from the ball's effect pool, which is read
        // through its private field.
        Assert.Single(Get<ObjectPool<ParticleSystem>>(ball.pangParticle, "effects").PopList);
        Assert.Contains("Hit_Positive", SoundManager.Instance.sfxSource.played);

        // A bomb placed on the ball starts its countdown when hit, then explodes.
        BlockParent parent = blocks.blockObjPool.Pop(true);
        // The parent is set up with a block that holds an N_BOMB piece and then moved so that the
        // bomb's boom point sits on the ball.
        parent.Init(SdbManager.GetSdbOrNull<LevelSetting>().blockDataList.ContainsID("n17"));
        Bomb bomb = (Bomb)parent.blocks[BLOCK_KIND.N_BOMB];
        parent.transform.position += ball.transform.position - bomb.boomTransform.position;
        Run("touch Block");
        Assert.True(bomb.bombRadius.activeSelf);
        Assert.Contains("BoomTimer", SoundManager.Instance.sfxSource.played);
        // By 1.3 s after the hit the explosion object is active.
        Run("wait 1.3");
        Assert.True(bomb.booom.activeSelf);

        // Climbs until the goal shows, giving up after 20 taps.
        for (int i = 0; i < 20 && !blocks.goal[1].gameObject.activeSelf; i++)
        {
            Climb(1);
        }
        // Read before touching the goal, to check where the next course's first score distance is
        // placed.
        float end = blocks.createDistance;
        Assert.Contains("text Level: Level 2", Run("touch Goal", "show"));
        Assert.Equal(2, game.level);
        // The next course starts 15 units above the last one.
        Assert.Equal(end + 15f + blocks.currentLevelData.baseBlockDistance, blocks.scoreDistanceList[0]);
    }

    [Fact]
    public void LavaAndEnemiesKill()
    {
        Run("click PlayEndless", "wait 0.5", "tap");
        GameManager game = GameManager.instant;
        // The warning is off right after the first tap.
        Assert.False(game.inGameUI.warning.activeSelf);
        // The ball falls back towards the rising lava.
        Run("wait 1.5");
        Assert.True(game.inGameUI.warning.activeSelf);
        Run("touch Volcano", "wait 0.5");
        // Death hides the ball at once, but the continue popup appears only after the further 0.7
        // s wait.
        Assert.False(game.player.gameObject.activeSelf);
        Assert.Empty(PopupManager.instance.popupList);
        Run("wait 0.7");
        Assert.Contains("popups: CONTINUE", Show());

        // Declines, starts again and dies to an enemy, and the new run offers continue again.
        Run("wait 1.5", "click NoThanks", "wait 1", "click Again", "wait 0.5", "tap", "wait 0.3", "touch Enemy");
        Assert.True(game.player.isDead);
        Run("wait 1.2");
        Assert.Contains("popups: CONTINUE", Show());
    }
}
