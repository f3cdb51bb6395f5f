/*
 * Checks that the block manager hands out gates, base blocks and wall needles by drawing down
 * counts kept per kind. Each test mirrors every draw in a local copy of the expected counts and
 * compares the two after each step. Counts turns a count dictionary into a string sorted by key,
 * so two dictionaries compare by content whatever their insertion order. TakeOne takes one from a
 * key and drops the key at zero, the way the manager's dictionaries are expected to shrink. Each
 * test sets the manager's state directly (mode and level, the base-block table, or the needle
 * groups) before it draws.
 */
using System.Collections.Generic;
using System.Linq;
using YCLib.Sdb;
using Xunit;

public class BlockRulesTest : GameTest
{
    BlockManager blocks => GameManager.instant.blockManager;

    /// <summary>
    /// Sorting by key makes the result independent of dictionary order; for example, entries b2
    /// with 2 and b1 with 1 both give b1:1,b2:2.
    /// </summary>
    static string Counts<K>(IEnumerable<KeyValuePair<K, int>> counts)
    {
        return string.Join(",", counts.OrderBy(p => p.Key).Select(p => p.Key + ":" + p.Value));
    }

    static void TakeOne<K>(Dictionary<K, int> left, K key)
    {
        // Fails if a kind is drawn that has no count left; a key already removed makes the indexer
        // throw KeyNotFoundException instead.
        Assert.True(left[key] > 0);
        // Removing the key at zero keeps empty entries out of the expected side, so Counts matches
        // a manager that drops spent kinds.
        if (--left[key] == 0)
        {
            left.Remove(key);
        }
    }

    [Fact]
    public void GatesDrawFromRemainingCounts()
    {
        GameManager.instant.gameMode = GAME_MODE.ENDLESS;
        GameManager.instant.level = 9;
        blocks.Init();
        GateDictionary sheet = blocks.currentLevelData.gateDic;
        // The level sheet holds at least one kind with a zero count, which gateCount must leave
        // out, hence the filter below.
        Assert.Contains(0, sheet.Values);
        Dictionary<GATE_KIND, int> left = sheet.Where(p => p.Value > 0).ToDictionary(p => p.Key, p => p.Value);
        Assert.Equal(Counts(left), Counts(blocks.gateCount));

        // Takes one pop per remaining gate, and each SetGate must use up exactly one of the kind
        // it shows.
        for (int total = left.Values.Sum(); total > 0; total--)
        {
            BlockParent parent = blocks.blockObjPool.Pop(true);
            parent.SetGate();
            GATE_KIND kind = Get<GATE_KIND>(parent.gate, "kind");
            TakeOne(left, kind);
            Assert.Equal(Counts(left), Counts(blocks.gateCount));
            // The active door depends on the kind: the two P gate kinds use element 0 and every
            // other kind uses element 1.
            int door = kind == GATE_KIND.P_GATE || kind == GATE_KIND.P_GATE_HB ? 0 : 1;
            Assert.True(parent.gate.gate[door].gameObject.activeSelf);
        }

        // With every count spent, the gate object still shows but all of its doors are hidden.
        BlockParent last = blocks.blockObjPool.Pop(true);
        last.SetGate();
        Assert.True(last.gate.gameObject.activeSelf);
        Assert.All(last.gate.gate, d => Assert.False(d.gameObject.activeSelf));
    }

    [Fact]
    public void BaseBlocksUseUpTheirCounts()
    {
        // Replaces the table with two ids whose counts total three, so exactly three draws empty
        // it.
        blocks.baseBlockId.Clear();
        blocks.baseBlockId.Add("b1", 1);
        blocks.baseBlockId.Add("b2", 2);
        Dictionary<string, int> left = new Dictionary<string, int> { { "b1", 1 }, { "b2", 2 } };
        BlockDataList all = SdbManager.GetSdbOrNull<LevelSetting>().blockDataList;
        for (int n = 0; n < 3; n++)
        {
            BlockData data = BlockParent.GetBaseBlockData();
            // The returned data must be the very instance held in the level setting for that id.
            Assert.Same(all.ContainsID(data.id), data);
            TakeOne(left, data.id);
            Assert.Equal(Counts(left), Counts(blocks.baseBlockId));
        }
        Assert.Empty(blocks.baseBlockId);
    }

    [Fact]
    public void NeedlesUseUpTheFirstGroupThenDropIt()
    {
        blocks.currentLevelData = new LevelData();
        blocks.needleCountList.Clear();
        blocks.needleCountList.Add(new Dictionary<WALLBLOCK_KIND, int> { { WALLBLOCK_KIND.NEEDLE, 2 }, { WALLBLOCK_KIND.POSITIVE, 1 } });
        blocks.needleCountList.Add(new Dictionary<WALLBLOCK_KIND, int> { { WALLBLOCK_KIND.MOVING_NEEDLE, 1 } });
        // Copies each group so that the manager's decrements leave the expected side unchanged.
        List<Dictionary<WALLBLOCK_KIND, int>> left = blocks.needleCountList.Select(g => new Dictionary<WALLBLOCK_KIND, int>(g)).ToList();
        for (int n = 0; n < 4; n++)
        {
            BlockParent parent = blocks.blockObjPool.Pop(true);
            parent.SetNeedle(n % 2 == 0);
            // Single requires exactly one active needle kind on each parent.
            WALLBLOCK_KIND shown = parent.needles.Single(p => p.Value.gameObject.activeSelf).Key;
            if (shown == WALLBLOCK_KIND.NEEDLE)
            {
                // The spikes it keeps, one to three, are shown.
                Assert.InRange(parent.needles[shown].GetComponent<Needle>().needleList.Count(spike => spike.activeSelf), 1, 3);
            }
            // Draws come only from the first group, which is removed once empty, so the fourth
            // draw must be the lone MOVING_NEEDLE.
            TakeOne(left[0], shown);
            if (left[0].Count == 0)
            {
                left.RemoveAt(0);
            }
            Assert.Equal(left.Select(Counts), blocks.needleCountList.Select(Counts));
        }
        Assert.Empty(blocks.needleCountList);
    }
}
