/*
 * Exercises BlockManager's stage building and cleanup directly, calling private steps such as
 * SetStage, CheckPosList and DeleteImpossibleCoinInfo by name and reading their private queues
 * back. Some tests seed Random so a drawn layout can be checked exactly. The tests cover splitting
 * blocks and needles over the sections between gates and choosing level data for endless and stage
 * levels from the sheet data. They also cover weighted picks within a block group, keeping coins
 * off block footprints, and sending blocks and coins that fall below the camera back to their
 * pools.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using YCLib.Sdb;
using Xunit;

public class BlockManagerTest : GameTest
{
    GameManager game => GameManager.instant;
    BlockManager blocks => GameManager.instant.blockManager;

    static List<float> Distances(IList queue)
    {
        return queue.Cast<object>().Select(e => Get<float>(e, "createDistance")).ToList();
    }

    [Fact]
    public void SetStageSplitsBlocksOverSections()
    {
        blocks.currentLevelData = new LevelData { gateCnt = 2, blockSum = 11, needleSum = 4, baseBlockDistance = 4, blockDistance = 2 };
        for (int seed = 0; seed < 20; seed++)
        {
            Random.InitState(seed);
            // SetStage raises createDistance, so each seed starts again from 9.
            blocks.createDistance = 9;
            Call(blocks, "SetStage");
            IList queue = Get<IList>(blocks, "nextCreateBlocks");
            string kinds = string.Concat(queue.Cast<object>().Select(e => Get<int>(e, "kind")));
            // Each section reads as a 2, its obstacles as 0s and a closing 2, with a 1 for each
            // gate between sections. So gateCnt 2 gives three sections.
            Match match = Regex.Match(kinds, "^2(0+)212(0+)212(0+)2$");
            Assert.True(match.Success, kinds);
            int[] shares = { match.Groups[1].Length, match.Groups[2].Length, match.Groups[3].Length };
            // The 11 obstacles split over three sections as evenly as possible, so each section
            // gets 3 or 4, for example 4, 4 and 3.
            Assert.All(shares, n => Assert.InRange(n, 3, 4));
            Assert.Equal(11, shares.Sum());

            List<float> heights = Distances(queue);
            Assert.Equal(heights.OrderBy(h => h), heights);
            // From 9: per section an opening base step 4 and a closing one 2, per obstacle 2, per gate 4.
            Assert.Equal(9 + 3 * 6 + 11 * 2 + 2 * 4, blocks.createDistance);
            Assert.Equal(blocks.createDistance, heights.Last());

            IList needles = Get<IList>(blocks, "nextCreateNeedles");
            // Two a side in each section.
            Assert.Equal(12, needles.Count);
            Assert.Equal(Distances(needles).OrderBy(h => h), Distances(needles));
        }

        // Over 16 needles in one section, the lowest height twice: the sort must not throw.
        blocks.currentLevelData = new LevelData { gateCnt = 0, blockSum = 25, needleSum = 20, baseBlockDistance = 4, blockDistance = 2 };
        Random.InitState(52);
        Call(blocks, "SetStage");
        List<float> sorted = Distances(Get<IList>(blocks, "nextCreateNeedles"));
        Assert.Equal(sorted.OrderBy(h => h), sorted);
    }

    [Fact]
    public void FreeRunsAndNeedleSpacing()
    {
        bool Free(float last, params int[] slots)
        {
            // Each case gives the slots in use and the last slot. Neighbouring cases differ by one
            // slot or by the last slot alone, so they mark where the result flips: 2 to 16 passes
            // and 2 to 15 fails, and 10 to 18 passes with last 18 but fails with last 30.
            return (bool)Call(blocks, "CheckPosList", slots.ToList(), last);
        }
        int[] Range(int from, int to)
        {
            return Enumerable.Range(from, to - from + 1).ToArray();
        }

        Assert.False(Free(7, Range(0, 7)));
        Assert.True(Free(30, Range(0, 7).Append(20).ToArray()));
        Assert.False(Free(30, Range(0, 6).Append(20).Append(22).ToArray()));
        Assert.True(Free(30, Range(2, 16).Prepend(0).Append(20).ToArray()));
        Assert.False(Free(30, Range(2, 15).Prepend(0).Append(20).ToArray()));
        Assert.True(Free(18, Range(10, 18).Prepend(0).ToArray()));
        Assert.False(Free(30, Range(10, 18).Prepend(0).ToArray()));
        Assert.False(Free(18, Range(11, 18).Prepend(2).Prepend(0).ToArray()));

        bool Apart(int slot, params int[] chosen)
        {
            // A slot must sit at least 14 from every chosen slot. 24 is 14 above 10 and passes,
            // while 23 fails. 27 fails at 13 below 40, while 26 passes at 16 from 10 and 14 from
            // 40.
            return (bool)Call(blocks, "CheckSetNeedle", chosen.ToList(), slot);
        }
        Assert.True(Apart(5));
        Assert.True(Apart(24, 10));
        Assert.False(Apart(23, 10));
        Assert.False(Apart(27, 10, 40));
        Assert.True(Apart(26, 10, 40));
    }

    [Fact]
    public void EndlessLevelsMapToStages()
    {
        EndlessDictionary stages = SdbManager.GetSdbOrNull<EndlessSheetData>().endlessDic;
        // Levels 3 and 4 share stage 3, levels 5 and 6 share stage 4, and levels 7 and 8 share
        // stage 5.
        int[] expected = { 1, 2, 3, 3, 4, 4, 5, 5, 6 };
        game.gameMode = GAME_MODE.ENDLESS;
        for (int level = 1; level <= expected.Length; level++)
        {
            game.level = level;
            blocks.SetCurrentLevelData();
            Assert.Contains(blocks.currentLevelData, stages[expected[level - 1]].list.Select(d => d.levelData));
        }
    }

    [Fact]
    public void WeightedPickSkipsZeroWeightsAndStaysInGroup()
    {
        BlockDataList all = SdbManager.GetSdbOrNull<LevelSetting>().blockDataList;
        List<BlockData> p1 = all.ContainsGruop("P1");
        float[] weights = p1.Select(b => b.weight).ToArray();
        // Only the second and fourth P1 entries keep any weight, so 30 rounds must pick exactly
        // those two ids and never a zero-weight entry.
        float[] changed = { 0, 2, 0, 1, 0 };
        HashSet<string> picked = new HashSet<string>();
        try
        {
            for (int i = 0; i < p1.Count; i++)
            {
                // The sheet's BlockData objects are changed in place, which is how
                // SetCurrentLevelData sees the new weights. The finally block puts the old weights
                // back for later users of the sheet.
                p1[i].weight = changed[i];
            }
            game.gameMode = GAME_MODE.ENDLESS;
            game.level = 1;
            for (int n = 0; n < 30; n++)
            {
                blocks.SetCurrentLevelData();
                List<BlockData> queued = Get<List<BlockData>>(blocks, "nextCreateBlockDatas");
                // Each queue holds two P1 picks and then two N1 picks, so the first two show the
                // weighted choice.
                Assert.Equal(new[] { "P1", "P1", "N1", "N1" }, queued.Select(b => b.gruop));
                picked.UnionWith(queued.Take(2).Select(b => b.id));
            }
        }
        finally
        {
            for (int i = 0; i < p1.Count; i++)
            {
                p1[i].weight = weights[i];
            }
        }
        Assert.Equal(new HashSet<string> { p1[1].id, p1[3].id }, picked);
    }

    [Fact]
    public void PastLastStageDrawsFromLastEleven()
    {
        StageDictionary stages = SdbManager.GetSdbOrNull<StageSheetData>().stageDic;
        int count = stages.Count;
        game.gameMode = GAME_MODE.STAGE;
        game.level = count;
        blocks.SetCurrentLevelData();
        Assert.Contains(blocks.currentLevelData, stages[count].list.Select(d => d.levelData));

        // Three levels past the last stage, 100 draws must reach both count - 10 and count, the
        // eleven stages at the top.
        game.level = count + 3;
        List<int> drawn = new List<int>();
        for (int n = 0; n < 100; n++)
        {
            blocks.SetCurrentLevelData();
            drawn.Add(stages.First(s => s.Value.list.Any(d => d.levelData == blocks.currentLevelData)).Key);
        }
        Assert.Equal(count - 10, drawn.Min());
        Assert.Equal(count, drawn.Max());
    }

    /// <summary>
    /// Pops a block parent at height y and builds it with one block of the given kind, of length 3.
    /// It then moves that block to x inside its parent.
    /// </summary>
    BlockParent Place(BLOCK_KIND kind, float speed, float x, float y)
    {
        BlockParent parent = blocks.blockObjPool.Pop(true);
        parent.transform.position = new Vector3(0, y);
        parent.Init(new BlockData { kind = kind, length = 3, movingSpeed = speed });
        parent.blocks[kind].transform.localPosition = new Vector3(x, 0);
        return parent;
    }

    [Fact]
    public void CoinsLeaveStaticAndShooterFootprints()
    {
        List<BlockParent> placed = new List<BlockParent>
        {
            Place(BLOCK_KIND.N_NORMAL, 0, 0, 20),
            Place(BLOCK_KIND.N_NORMAL, 2, 0, 30),
            Place(BLOCK_KIND.N_SHOOTER, 1, 1, 40),
        };
        List<Vector2> cells = new List<Vector2>
        {
            new Vector2(0, 20), new Vector2(2.8f, 20), new Vector2(3.2f, 20), new Vector2(0, 21.3f), new Vector2(0, 21.6f),
            new Vector2(0, 30), new Vector2(1, 40), new Vector2(2.8f, 40), new Vector2(3, 40),
        };
        List<List<Vector2>> grids = Get<List<List<Vector2>>>(blocks, "createPossibleCoin");
        grids.Clear();
        grids.Add(cells);
        Call(blocks, "DeleteImpossibleCoinInfo", placed);
        // The still block at (0, 20) removes (0, 20), (2.8, 20) and (0, 21.3) but keeps (3.2, 20)
        // and (0, 21.6). The moving block at 30 removes nothing. The shooter at (1, 40) removes
        // (1, 40) and (2.8, 40) but keeps (3, 40).
        Assert.Equal(new[] { new Vector2(3.2f, 20), new Vector2(0, 21.6f), new Vector2(0, 30), new Vector2(3, 40) }, cells);
    }

    [Fact]
    public void BlocksAndCoinsFarBelowGoBackToPools()
    {
        // The screen's top was 10 above the camera at PreInit, so the line is 12 below it.
        Camera.main.transform.position = new Vector3(0, 30, -10);
        // With the camera at 30 the line is at 18, so 10 and 17.9 fall below it while 18.1 and 30
        // stay.
        float[] heights = { 10, 17.9f, 18.1f, 30 };
        List<BlockParent> parents = heights.Select(y => Place(BLOCK_KIND.N_NORMAL, 0, 0, y)).ToList();
        List<Transform> coins = heights.Select(y =>
        {
            Transform coin = blocks.coinObjPool.Pop(true);
            coin.position = new Vector3(0, y);
            return coin;
        }).ToList();

        Call(blocks, "CheckOverBlock");
        // PopList keeps only the objects still out, the upper two, while the lower two are turned
        // off.
        Assert.Equal(parents.Skip(2), blocks.blockObjPool.PopList);
        Assert.Equal(coins.Skip(2), blocks.coinObjPool.PopList);
        Assert.Equal(new[] { false, false, true, true }, parents.Select(p => p.gameObject.activeSelf));
        Assert.Equal(new[] { false, false, true, true }, coins.Select(c => c.gameObject.activeSelf));
    }
}
