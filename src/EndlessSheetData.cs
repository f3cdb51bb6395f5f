/*
 * Stores endless-mode level variants keyed by an int. Each key holds a list of variants, and one
 * is drawn at random. Each variant pairs layout LevelData with two string-to-int block
 * dictionaries.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "EndlessData", menuName = "JumpingBound/EndlessData", order = 1)]
public class EndlessSheetData : ScriptableObject
{
    public EndlessDictionary endlessDic;
}
[Serializable]
public class EndlessDictionary : SerializableDictionary<int, EndlessDataList> { }

[Serializable]
public class BlockGruopDic : SerializableDictionary<string, int> { }

[Serializable]
public class EndlessDataList
{
    public List<EndlessModeData> list;

    /// <summary>
    /// Random.Range with int bounds excludes the maximum, so every index from 0 to Count-1 can be
    /// picked.
    /// </summary>
    public EndlessModeData GetRandomData()
    {
        return list[UnityEngine.Random.Range(0, list.Count)];
    }
}

[Serializable]
public class EndlessModeData
{
    public LevelData levelData;
    public BlockGruopDic pBlocks;
    public BlockGruopDic nBlocks;
}
