/*
 * Checks that the user cache persists through PlayerPrefs. Saved fields come back after Start
 * reruns the game's startup. Setting CommonSetting.isAllDataRemove makes startup delete every
 * PlayerPrefs key and then write a fresh default UserInfo.
 */
using UnityEngine;
using Xunit;
using YCLib.Sdb;

public class SaveLoadTest : GameTest
{
    [Fact]
    public void DataRoundTripsAcrossARestart()
    {
        UserInfo user = GameDataManager.userInfoCache;
        user.coin = 250;
        user.playerSpriteIndex = 3;
        user.havingBallList.Add(3);
        user.highScore[1] = 42;
        user.isRemovedAd = true;
        GameDataManager.Instance.SaveUserCache();
        // The cache is stored as a JSON string under the UserInfo key.
        Assert.Contains("\"coin\":250", PlayerPrefs.GetString("UserInfo"));

        Start();
        user = GameDataManager.userInfoCache;
        Assert.Equal(250, user.coin);
        Assert.Equal(3, user.playerSpriteIndex);
        // Both lists already held a leading 0 entry, so the values set or added here sit after it.
        Assert.Equal(new[] { 0, 3 }, user.havingBallList);
        Assert.Equal(new[] { 0, 42 }, user.highScore);
        Assert.True(user.isRemovedAd);
    }

    [Fact]
    public void WipeFlagDeletesSavedDataAtStart()
    {
        GameDataManager.userInfoCache.coin = 500;
        GameDataManager.Instance.SaveUserCache();
        PlayerPrefs.SetString("Other", "x");
        CommonSetting setting = SdbManager.GetSdbOrNull<CommonSetting>();
        setting.isAllDataRemove = true;
        try
        {
            Start();
        }
        finally
        {
            // The flag lives on shared setting data, so it is reset even if Start throws; this
            // keeps later tests from wiping their data.
            setting.isAllDataRemove = false;
        }
        Assert.Equal(0, GameDataManager.userInfoCache.coin);
        Assert.False(PlayerPrefs.HasKey("Other"));
        Assert.True(PlayerPrefs.HasKey("UserInfo"));
    }
}
