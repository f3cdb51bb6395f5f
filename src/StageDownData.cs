using System;

/// <summary>
/// One row of the Stage table. Each obN_id/obN_cnt pair is a separate column, matched by name to
/// the JSON keys.
/// </summary>
[Serializable]
public class StageDownData
{
    public  int group;

    public  int gateCnt;
    public  float gateLength;
    public  int p_gate;
    public  int n_gate;
    public  int p_gate_haveBlock;
    public  int n_gate_haveBlock;

    public  int coinCnt;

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
    public  string ob1_id;
    public  int ob1_cnt;
    public  string ob2_id;
    public  int ob2_cnt;
    public  string ob3_id;
    public  int ob3_cnt;
    public  string ob4_id;
    public  int ob4_cnt;
    public  string ob5_id;
    public  int ob5_cnt;
    public  string ob6_id;
    public  int ob6_cnt;

}
