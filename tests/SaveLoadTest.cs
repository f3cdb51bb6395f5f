using UnityEngine;
using Xunit;
using YCLib.Sdb;

public class SaveLoadTest : GameTest
{
    [Fact]
    public void FirstRunGetsNewPlayerDefaultsAsACopy()
    {
        UserInfo user = GameDataManager.userInfoCache;
        Assert.Equal(0, user.coin);
        Assert.Equal(1, user.maxLevel);
        Assert.Equal(0, user.playerSpriteIndex);
        Assert.Equal(new[] { 0 }, user.havingBallList);
        Assert.Equal(new[] { 0, 0 }, user.highScore);
        Assert.Equal(3, user.leftFeverTime);
        Assert.True(user.isBgmOn && user.isSfxOn);
        Assert.False(user.isRemovedAd || user.isPlayedTutorial);
        Assert.True(PlayerPrefs.HasKey("UserInfo"));

        // The setting's default must not follow the player's data.
        user.havingBallList.Add(5);
        user.highScore[0] = 9;
        UserInfo defaults = SdbManager.GetSdbOrNull<CommonSetting>().defualtUserInfo;
        Assert.Equal(new[] { 0 }, defaults.havingBallList);
        Assert.Equal(new[] { 0, 0 }, defaults.highScore);
    }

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
        Assert.Contains("\"coin\":250", PlayerPrefs.GetString("UserInfo"));

        Start();
        user = GameDataManager.userInfoCache;
        Assert.Equal(250, user.coin);
        Assert.Equal(3, user.playerSpriteIndex);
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
            setting.isAllDataRemove = false;
        }
        Assert.Equal(0, GameDataManager.userInfoCache.coin);
        Assert.False(PlayerPrefs.HasKey("Other"));
        Assert.True(PlayerPrefs.HasKey("UserInfo"));
    }
}
