/*
 * One row of the "Setting" sheet that LevelSheetUtil parses into an array. It is Serializable so
 * its public fields take the JSON values by name.
 */
using System;

[Serializable]
public class LevelDownData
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
    /// baseBlockKindFre is kept as a raw string, so any reader must parse it.
    /// </summary>
    public  string baseBlockKindFre;
    public  float baseBlockDistance;

    public  int blockSum;
    public  int needleSum;

    public  float blockDistance;
    /// <summary>
    /// From here on, fields mostly come as a count followed by settings for that same kind, such as
    /// p_moving followed by pm_rolling, pm_length and pm_speed.
    /// </summary>
    public  int p_normal;
    public  float pn_length;
    public  int n_normal;
    public  float nn_length;
    public  int p_moving;
    public  float pm_rolling;
    public  float pm_length;
    /// <summary>
    /// The speed fields of the moving kinds (pm_speed, nm1 to nm4 speed and the *_movingSpeed
    /// fields) are strings, not numbers, so whatever uses them has to convert them; the swing and
    /// bullet speeds are floats.
    /// </summary>
    public  string pm_speed;
    public  int n_moving_1;
    public  float nm1_rolling;
    public  float nm1_length;
    public  string nm1_speed;
    public  int n_moving_2;
    public  string nm2_speed;
    public  int n_moving_3;
    public  string nm3_speed;
    public  int n_moving_4;
    public  string nm4_speed;
    public  int n_swing_1;
    public  float ns1_swingSpeed;
    public  int n_swing_2;
    public  float ns2_swingSpeed;
    public  int n_swingBomb;
    public  float nsb_swingSpeed;
    public  int n_shooter;
    public  float nst_bulletSpeed;
    public  int n_circle;
    public  float nc_swingSpeed;
    public  string nc_movingSpeed;
    public  int n_rect;
    public  float nr_swingSpeed;
    public  string nr_movingSpeed;
    public  int n_triangle;
    public  float nt_swingSpeed;
    public  string nt_movingSpeed;
    public  int p_circle;
    public  float pc_swingSpeed;
    public  string pc_movingSpeed;
    public  int p_rect;
    public  float pr_swingSpeed;
    public  string pr_movingSpeed;
    public  int p_triangle;
    public  float pt_swingSpeed;
    public  string pt_movingSpeed;

    /// <summary>
    /// n_swingChain and the needle fields below follow the same pattern of a count with one float
    /// setting each.
    /// </summary>
    public  int n_swingChain;
    public  float nsc_swingSpeed;

    public  int needle_normal;
    public  float nNormal_interval;
    public  int needle_moving;
    public  float nMoving_interval;

}
