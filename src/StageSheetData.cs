/*
 * Stores stage-mode level variants keyed by an int. Each key holds a list of variants, and one is
 * drawn at random. Each variant pairs LevelData with a string-to-int BlockID dictionary.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "StageData", menuName = "JumpingBound/StageData", order = 1)]
public class StageSheetData : ScriptableObject
{
    public StageDictionary stageDic;
}
[Serializable]
public class StageDictionary : SerializableDictionary<int, StageDataList> { }

[Serializable]
public class BlockID : SerializableDictionary<string, int> { }

[Serializable]
public class StageModeData
{
    public LevelData levelData;
    public BlockID blockID;
}

[Serializable]
public class StageDataList
{
    public List<StageModeData> list;

    /// <summary>
    /// Int Random.Range excludes its upper bound, so every index can be picked. An empty list makes
    /// the indexing throw.
    /// </summary>
    public StageModeData GetRandomData()
    {
        return list[UnityEngine.Random.Range(0, list.Count)];
    }
}
