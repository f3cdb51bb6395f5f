/*
 * Plays a stage at level 2 to check scoring and the end of the course. Climbing past every score
 * row empties scoreDistanceList and scores two points per row, and the camera stops near
 * createDistance. Touching the goal shows Clear, then moves to level 3 with the ball and camera
 * reset to 0.
 */
using Xunit;

public class StageRunTest : GameTest
{
    [Fact]
    public void StageScoresRowsStopsCameraAndClears()
    {
        GameDataManager.userInfoCache.maxLevel = 2;
        Run("click PlayStage", "wait 0.5");
        GameManager game = GameManager.instant;
        BlockManager blocks = game.blockManager;
        Assert.Equal(2, game.level);
        Assert.False(game.player.myRigid.simulated);
        int rows = blocks.scoreDistanceList.Count;
        float end = blocks.createDistance;

        Climb(12);
        Assert.Empty(blocks.scoreDistanceList);
        // Each passed row is worth 2 points; for example, 5 rows give a score of 10.
        Assert.Equal(2 * rows, game.score);
        float camY = game.cam.position.y;
        // The camera halts between createDistance truncated to an int and one unit above it.
        Assert.InRange(camY, (int)end, end + 1f);
        Climb(2);
        Assert.Equal(camY, game.cam.position.y);
        // Two more climbs leave the camera fixed while the ball keeps rising above it.
        Assert.True(game.player.transform.position.y > camY + 5f);

        Assert.Contains("text Clear: Clear!", Run("touch Goal", "wait 1.5", "show"));
        Assert.Equal(2, game.level);
        string screen = Run("wait 1", "show");
        Assert.DoesNotContain("Clear!", screen);
        Assert.Contains("text Level: Level 3", screen);
        Assert.Equal(3, game.level);
        Assert.False(game.player.myRigid.simulated);
        Assert.Equal(0f, game.player.transform.position.y);
        Assert.Equal(0f, game.cam.position.y);
    }

}
