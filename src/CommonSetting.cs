/*
 * Asset of game-wide tuning values: the default user info, gacha and continue costs, price and
 * reward values, ad pacing, local push day intervals and development switches.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "CommonSetting", menuName = "JumpingBound/CommonSetting", order = 1)]
public class CommonSetting : ScriptableObject
{
    #region UserInfo
    public UserInfo defualtUserInfo;
    #endregion

    #region GameMode
    [Header("게임 수치")]
    public int gachaCost;
    public int continueCost;
    #endregion
    [Header("게임 보상 수치")]
    #region Cost
    [Header("가격 관련")]
    public List<int> costValues;
    public float adRemoveCost;

    public int mpClickReward;
    #endregion

    #region Ads
    [Header("광고관련")]
    public int adReward;
    public int interInterval;
    public int[] localPushDayIntervals;
    public int mpCoinPacingMin;
    #endregion

    [Header("개발용")]
    public bool isAllDataRemove;
    /// <summary>
    /// Read at runtime by MainMenu and Player. When it is set, the lava is hidden and enemy
    /// contacts do not kill the player. MainMenu's test button flips it on the loaded asset.
    /// </summary>
    public bool isTestMode;
    public bool isAdDebug;
    public bool isForTestFlight;
}
