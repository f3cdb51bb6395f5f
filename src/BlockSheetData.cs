/*
 * Defines the serializable data behind levels. LevelSetting holds the block definitions and
 * per-background color tables, and LevelData holds the per-level layout parameters. The dictionary
 * subclasses close the generic SerializableDictionary over concrete key and value types, one each
 * for block, wall-block and gate kinds. BlockDataList is filled through SetList and searched
 * linearly by id or by group string.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "Level", menuName = "JumpingBound/LevelData", order = 1)]
public class LevelSetting : ScriptableObject
{
    public BlockDataList blockDataList;  

    public ObjectColor[] colors;
    public Color[] backgroundColors;
    public Color[] backgroundAlphaColors;
    /// <summary>
    /// Player indexes this by CameMove.currentBackgroundIndex to color block hit particles, so it
    /// is read once per background.
    /// </summary>
    public Gradient[] pangParticleColors;
}

[Serializable]
public class BlockDictionary : SerializableDictionary<BLOCK_KIND, int> { }

[Serializable]
public class WallBlockDictionary : SerializableDictionary<WALLBLOCK_KIND, WallBlockData> { }

[Serializable]
public class GateDictionary : SerializableDictionary<GATE_KIND, int> { }

[Serializable]
public class LengthDictionary : SerializableDictionary<BLOCK_KIND, float> { }

[Serializable]
public class ObjectColor
{
    public Color blockColor;
    public Color enemyColor;
}

[Serializable]
public class BlockData
{
    public string gruop;
    public string id;
    public BLOCK_KIND kind;
    public float length;
    public float movingSpeed;
    public float rotateSpeed;
    public float weight;
}
[Serializable]
public class BlockDataList
{
    public List<BlockData> list;

    /// <summary>
    /// Stores the given list reference rather than copying its items, so later edits to the
    /// caller's list show up here.
    /// </summary>
    public void SetList(List<BlockData> _list)
    {
        list = _list;
    }

    /// <summary>
    /// Linear scan that returns the first entry whose id equals the argument, or null when none
    /// matches. When ids are duplicated, later entries are never returned.
    /// </summary>
    public BlockData ContainsID(string _Id)
    {
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i].id == _Id)
            {
                return list[i];
            }
        }
        return null;
    }
    /// <summary>
    /// Always returns a fresh list, which is empty when no group matches. Matching entries keep
    /// their order from the source list.
    /// </summary>
    public List<BlockData> ContainsGruop(string _group)
    {
        List<BlockData> ret = new List<BlockData>();
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i].gruop == _group)
            {
                ret.Add(list[i]);
            }
        }

        return ret;
    }
}


[Serializable]
public class WallBlockData
{
    public int count;
    public float delay;
}

[Serializable]
public class LevelData
{
    public int gateCnt;
    public float gateLength;
    public GateDictionary gateDic;
    public int coinCnt;

    /// <summary>
    /// Keyed by block id string, in the same BlockID dictionary type that stage data uses.
    /// </summary>
    public BlockID blockIDs;

    public float baseBlockDistance;
    public float blockDistance;
    public int blockSum;
    public int needleSum;
    /// <summary>
    /// Maps each wall block kind to a count and a delay.
    /// </summary>
    public WallBlockDictionary needleDic;


}
