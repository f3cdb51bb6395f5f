/*
 * Checks the setting popup's sound and music toggles. Each click flips the saved flag in the user
 * cache, swaps that button's on or off sprite, and mutes or unmutes the matching audio source. The
 * flag survives a restart through Start. Setting fetches the SettingUI component from the popup
 * registered for the setting kind.
 */
using Xunit;

public class SettingTest : GameTest
{
    static SettingUI Setting()
    {
        return PopupManager.instance.popupDic[POPUP_KIND.SETTING].GetComponent<SettingUI>();
    }

    [Fact]
    public void TogglesSwapIconsMuteAndStaySaved()
    {
        Run("click Setting", "click Sound");
        Assert.Equal("sound_off", Setting().btn[0].sprite.name);
        Assert.Equal("music_on", Setting().btn[1].sprite.name);
        Assert.False(GameDataManager.userInfoCache.isSfxOn);
        Assert.True(SoundManager.Instance.sfxSource.mute);
        Assert.False(SoundManager.Instance.bgmSource.mute);

        Start();
        Assert.False(GameDataManager.userInfoCache.isSfxOn);
        Run("click Setting", "click Music");
        Assert.Equal("sound_off", Setting().btn[0].sprite.name);
        Assert.Equal("music_off", Setting().btn[1].sprite.name);
        Assert.False(GameDataManager.userInfoCache.isBgmOn);
        Assert.True(SoundManager.Instance.bgmSource.mute);

        Start();
        Assert.False(GameDataManager.userInfoCache.isBgmOn);
        // After the restarts both flags are off, so clicking each once turns both back on and both
        // icons return to their on sprites.
        Run("click Setting", "click Sound", "click Music");
        Assert.Equal("sound_on", Setting().btn[0].sprite.name);
        Assert.Equal("music_on", Setting().btn[1].sprite.name);
        Assert.True(GameDataManager.userInfoCache.isSfxOn && GameDataManager.userInfoCache.isBgmOn);
        Assert.False(SoundManager.Instance.sfxSource.mute || SoundManager.Instance.bgmSource.mute);
    }
}
