/*
 * Exercises the block and coin object pools owned by the running game's BlockManager. Popping a
 * copy activates it under the pool's parent, records it in PopList and runs its Init. Pushing a
 * handed-out copy deactivates it, drops it from PopList and clears its block data. The second test
 * drains the coin pool past its 200 children to check how it grows and how PushAll returns
 * everything.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using YCLib.Patterns;
using YCLib.Sdb;

public class ObjectPoolTest : GameTest
{
    [Fact]
    public void PopInitsActiveCopyPushReleasesIt()
    {
        BlockManager blocks = GameManager.instant.blockManager;
        ObjectPool<BlockParent> pool = blocks.blockObjPool;
        LevelSetting setting = SdbManager.GetSdbOrNull<LevelSetting>();
        int background = CameMove.currentBackgroundIndex;
        BlockParent item = pool.Pop(true);
        Assert.True(item.gameObject.activeSelf);
        Assert.Same(blocks.blockParentIndex, item.transform.parent);
        // PopList holds exactly the copies currently handed out, here only the one just popped.
        Assert.Equal(new[] { item }, pool.PopList);
        // Init recolours the copy for the current background.
        Assert.Equal(setting.colors[background].enemyColor, item.blocks[BLOCK_KIND.N_NORMAL].sprite[0].color);

        BlockData data = setting.blockDataList.list[0];
        item.currentBlockData = data;
        pool.Push(item);
        Assert.False(item.gameObject.activeSelf);
        Assert.Empty(pool.PopList);
        // Push clears currentBlockData, so a reused copy starts without the block from its last
        // use.
        Assert.Null(item.currentBlockData);
        // A copy that is not handed out is left alone.
        item.currentBlockData = data;
        pool.Push(item);
        Assert.Same(data, item.currentBlockData);
    }

    [Fact]
    public void DryPoolGrowsByAddCountPushAllTakesAllBack()
    {
        BlockManager blocks = GameManager.instant.blockManager;
        ObjectPool<Transform> pool = blocks.coinObjPool;
        // The coin pool starts with 200 children, so the 201st Pop finds none idle and has to
        // grow.
        Assert.Equal(200, blocks.coinIndex.childCount);
        for (int i = 0; i < 201; i++)
        {
            pool.Pop(true);
        }
        // One extra Pop took the count from 200 to 210, so the pool grows by ten copies at a time
        // rather than one.
        Assert.Equal(210, blocks.coinIndex.childCount);
        // Distinct confirms no copy was handed out twice while the pool grew.
        Assert.Equal(201, pool.PopList.Distinct().Count());
        Transform[] handed = pool.PopList.ToArray();
        pool.PushAll();
        Assert.Empty(pool.PopList);
        Assert.All(handed, c => Assert.False(c.gameObject.activeSelf));
        for (int i = 0; i < 210; i++)
        {
            pool.Pop(true);
        }
        // After PushAll all 210 copies can be popped again without the pool growing a second time.
        Assert.Equal(210, blocks.coinIndex.childCount);
    }
}
