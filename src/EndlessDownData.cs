/*
 * One row of the Endless table, filled by the JSON helper through its public fields.
 */
using System;

[Serializable]
public class EndlessDownData
{
    public  int group;

    public  int gateCnt;
    public  float gateLength;
    public  int p_gate;
    public  int n_gate;
    public  int p_gate_haveBlock;
    public  int n_gate_haveBlock;

    public  int coinCnt;

    /// <summary>
    /// The five id and count pairs are separate fields rather than an array, so a sixth pair needs
    /// a new field pair here.
    /// </summary>
    public  string bo1_id;
    public  int bo1_cnt;
    public  string bo2_id;
    public  int bo2_cnt;
    public  string bo3_id;
    public  int bo3_cnt;
    public  string bo4_id;
    public  int bo4_cnt;
    public  string bo5_id;
    public  int bo5_cnt;

    /// <summary>
    /// Float fields such as the distances and intervals take decimal values from the JSON, while
    /// the counts are whole numbers.
    /// </summary>
    public  float baseBlockDistance;

    public  int needle_normal;
    public  float nNormal_interval;
    public  int needle_moving;
    public  float nMoving_interval;
    public  int needle_positive;
    public  float np_interval;

    public  int needleSum;

    public  float blockDistance;
    public  int blockSum;
    /// <summary>
    /// The p_ and n_ fields come as matching sets, 1 to 4 and 2n to 4n, so adding one kind needs
    /// both a p_ and an n_ field to stay in step.
    /// </summary>
    public  int p_1;
    public  int p_2;
    public  int p_3;
    public  int p_4;
    public  int p_2n;
    public  int p_3n;
    public  int p_4n;
    public  int n_1;
    public  int n_2;
    public  int n_3;
    public  int n_4;
    public  int n_2n;
    public  int n_3n;
    public  int n_4n;

}
