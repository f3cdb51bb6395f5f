/*
 * Holds one pooled set of obstacle blocks, wall needles and a gate, and activates one of them per
 * row from BlockData. PreInit wires every block back to this parent and builds shooter bullet
 * pools, and Init tints sprites for the current background. Init or SelectInit then stores the
 * row's data before starting the chosen block, which reads it back through blockParent. The static
 * pickers consume shared counters on the BlockManager, and Release parks every child inactive at
 * the origin.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using YCLib.Patterns;
using YCLib.Sdb;

public class BlockParent : MonoBehaviour, IManagedObject
{
    public BaseBlockDictionary blocks;
    public BaseNeddleDictionary needles;
    public Gate gate;

    public BlockData currentBlockData;

    [SerializeField]
    public LevelSetting levelSetting;

    private BlockManager blockManager;

    public TMPro.TextMeshPro[] textMeshes;

    void IManagedObject.PreInit()
    {
        blockManager = GameManager.instant.blockManager;
        foreach (KeyValuePair<BLOCK_KIND, BaseBlock> blockPair in blocks)
        {
            // Must run before any block's Init or Shooter.MakeBullet, since those dereference
            // blockParent.
            blockPair.Value.blockParent = this;
        }
        // The three shooter keys must exist in blocks, or the indexer throws; each call builds
        // that shooter's bullet pool.
        blocks[BLOCK_KIND.N_SHOOTER].GetComponent<Shooter>().PreInit();
        blocks[BLOCK_KIND.N_SHOOTER_GEAR].GetComponent<Shooter>().PreInit();
        blocks[BLOCK_KIND.N_SHOOTER_STAR].GetComponent<Shooter>().PreInit();
    }

    void IManagedObject.Init()
    {
        foreach (KeyValuePair<BLOCK_KIND, BaseBlock> blockPair in blocks)
        {
            if (blockPair.Value.sprite != null)
            {
                for (int i = 0; i < blockPair.Value.sprite.Count; i++)
                {
                    // Sprites tagged neither Enemy nor Block keep their authored color.
                    if (blockPair.Value.sprite[i].gameObject.CompareTag("Enemy"))
                    {
                        blockPair.Value.sprite[i].color = levelSetting.colors[CameMove.currentBackgroundIndex].enemyColor;
                    }
                    else if (blockPair.Value.sprite[i].gameObject.CompareTag("Block"))
                    {
                        blockPair.Value.sprite[i].color = levelSetting.colors[CameMove.currentBackgroundIndex].blockColor;
                    }
                }
            }
        }
    }

    void IManagedObject.Release()
    {
        Release();
        // Cleared after Release so GetIndexX reports the sentinel for an idle parent.
        currentBlockData = null;
    }

    public void Init(BlockData data, bool isGate = false)
    {
        currentBlockData = data;

        blocks[data.kind].Init();
    }

    public static BlockData GetBaseBlockData()
    {
        List<string> keys = new List<string>();

        foreach (KeyValuePair<string, int> data in GameManager.instant.blockManager.baseBlockId)
        {
            keys.Add(data.Key);
        }

        // The draw is uniform over the remaining IDs, not weighted by their counts; an empty
        // dictionary makes keys[0] throw.
        int selectKey = UnityEngine.Random.Range(0,keys.Count);

        GameManager.instant.blockManager.baseBlockId[keys[selectKey]]--;

        // Example: with counts {a: 2, b: 1}, drawing b drops it to 0 and removes it, so later
        // draws only see a.
        if(GameManager.instant.blockManager.baseBlockId[keys[selectKey]] <= 0)
        {
            GameManager.instant.blockManager.baseBlockId.Remove(keys[selectKey]);
        }

        return SdbManager.GetSdbOrNull<LevelSetting>().blockDataList.ContainsID(keys[selectKey]);
    }

    public void SelectInit(BlockData data, float x)
    {        
        BaseBlock block = blocks[data.kind];

        currentBlockData = data;

        block.Init();
        // Set after Init, so this x replaces whatever position the block chose for itself.
        block.transform.localPosition = new UnityEngine.Vector3(x, 0);
    }

    public void SetGate()
    {
        for (int i = 0; i < gate.sprite.Count; i++)
        {
            if (gate.sprite[i].gameObject.CompareTag("Enemy"))
            {
                gate.sprite[i].color = levelSetting.colors[CameMove.currentBackgroundIndex].enemyColor;
            }
            else if (gate.sprite[i].gameObject.CompareTag("Block"))
            {
                gate.sprite[i].color = levelSetting.colors[CameMove.currentBackgroundIndex].blockColor;
            }
        }
        gate.Init();
    }

    public float GetIndexX()
    {
        if (currentBlockData == null)
        {
            // Large sentinel returned when no block is active.
            return 999999f;
        }

        return blocks[currentBlockData.kind].transform.localPosition.x;
    }

    public void SetNeedle(bool isLeft)
    {
        List<int> kindsID = new List<int>();

        foreach (KeyValuePair<WALLBLOCK_KIND, int> kinds in blockManager.needleCountList[0])
        {
            kindsID.Add((int)kinds.Key);
        }

        // Kinds are drawn uniformly from the first dictionary of needleCountList, which must be
        // non-empty.
        WALLBLOCK_KIND key = (WALLBLOCK_KIND)(kindsID[UnityEngine.Random.Range(0, kindsID.Count)]);

        needles[key].GetComponent<Needle>().SetNeedle(isLeft);

        blockManager.needleCountList[0][key]--;

        if(blockManager.needleCountList[0][key] == 0)
        {
            blockManager.needleCountList[0].Remove(key);

            // Once the first dictionary is used up it is dropped, so the next call draws from the
            // following one.
            if(blockManager.needleCountList[0].Count <= 0)
            {
                blockManager.needleCountList.RemoveAt(0);
            }
        }
    }

    public void Release()
    {
        transform.position = Vector3.zero;

        foreach (KeyValuePair<BLOCK_KIND, BaseBlock> block in blocks)
        {
            block.Value.Release();
            block.Value.gameObject.SetActive(false);
            block.Value.transform.position = Vector3.zero;
        }

        foreach (KeyValuePair<WALLBLOCK_KIND, BaseBlock> block in needles)
        {
            block.Value.Release();
            block.Value.gameObject.SetActive(false);
            block.Value.transform.position = Vector3.zero;
        }

        gate.Release();

        gate.gameObject.SetActive(false);
        gate.transform.position = Vector3.zero;
    }
}
