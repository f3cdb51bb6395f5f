/*
 * Stores, for each game mode, a list of level thresholds with group ids, and picks a random group
 * id from the entry with the highest threshold the current level has reached.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "Group", menuName = "JumpingBound/Group", order = 1)]
public class LevelGruop : ScriptableObject
{
    public GruopDataList endlessGruopData;
    public GruopDataList stageGruopData;
}
[System.Serializable]
public class GruopDataList
{
    public List<GruopData> list;

    public int GetCurrentGroup(int currentLevel)
    {
        // Scans from the end, so the list is expected in ascending level order. Example: with
        // levels 0, 5 and 10 and currentLevel 7, the entry at level 5 is the first match.
        for (int i=list.Count-1;i >= 0;i--)
        {
            if(list[i].level <= currentLevel)
            {
                return list[i].group[Random.Range(0, list[i].group.Count)];
            }
        }
        // Reached when the list is empty or every entry's level is above currentLevel.
        return 0;
    }
}
[System.Serializable]
public class GruopData
{
    public int level;
    public List<int> group;
}
