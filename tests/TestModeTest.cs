using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using YCLib.Sdb;

public class TestModeTest : GameTest
{
    [Fact]
    public void TestModeQueuesEveryBlockAndSparesTheBall()
    {
        LevelData course = SdbManager.GetSdbOrNull<EndlessSheetData>().endlessDic[1111].list[0].levelData;
        int blockSum = course.blockSum;
        try
        {
            // The course's own blockSum gives way to the whole block list.
            course.blockSum = 1;
            Run("click TestMode", "click PlayEndless");
            // Frame by frame up to the run's start, before any block spawns.
            for (int i = 0; i < 60 && SceneManager.instant.currentScene != SCENE_KIND.INGAME; i++)
            {
                Run("wait 0.01");
            }
            BlockManager blocks = GameManager.instant.blockManager;
            List<BlockData> all = SdbManager.GetSdbOrNull<LevelSetting>().blockDataList.list;
            List<BlockData> queue = Get<List<BlockData>>(blocks, "nextCreateBlockDatas");
            Assert.Equal(all.Count, blocks.currentLevelData.blockSum);
            Assert.Equal(all, queue);
            List<Vector2> cells = Get<List<List<Vector2>>>(blocks, "createPossibleCoin")[0];

            Run("wait 0.5");
            // The first section took blocks from the front of the list and a coin for every free cell.
            Assert.True(queue.Count < all.Count);
            Assert.Equal(all.Skip(all.Count - queue.Count), queue);
            Assert.Empty(cells);
            Assert.True(blocks.coinObjPool.PopList.Count > blocks.currentLevelData.coinCnt);

            Assert.False(GameManager.instant.camMove.lava.gameObject.activeSelf);
            Assert.Empty(Run("tap", "wait 0.3", "touch Enemy", "wait 1.2"));
            Assert.False(GameManager.instant.player.isDead);
            Assert.Empty(PopupManager.instance.popupList);
        }
        finally
        {
            course.blockSum = blockSum;
            SdbManager.GetSdbOrNull<CommonSetting>().isTestMode = false;
        }
    }
}
