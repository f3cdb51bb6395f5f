/*
 * Shows and toggles the sound-effect and music settings. btn[0] and btn[1] use index 0 of soundImg
 * or musicImg when the matching UserInfo flag is on, and index 1 when it is off. Each toggle swaps
 * the sprite at once, asks SoundManager to change the setting, then saves the whole user cache.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingUI : MonoBehaviour, IPopup
{
	public Sprite[] soundImg;
	public Sprite[] musicImg;
    public Text settingTxt;

    public Image[] btn;

    void IPopup.PreInit()
    {
        btn[0].sprite = GameDataManager.userInfoCache.isSfxOn ? soundImg[0] : soundImg[1];
        btn[1].sprite = GameDataManager.userInfoCache.isBgmOn ? musicImg[0] : musicImg[1];
    }

    void IPopup.Init()
    {
        btn[0].sprite = GameDataManager.userInfoCache.isSfxOn ? soundImg[0] : soundImg[1];
        btn[1].sprite = GameDataManager.userInfoCache.isBgmOn ? musicImg[0] : musicImg[1];
        // The title is rebuilt from the localized words each time the popup opens, so it follows
        // the current language.
        settingTxt.text = I2.Loc.ScriptLocalization.sound + " & " + I2.Loc.ScriptLocalization.music;
    }

    void IPopup.Release()
    {

    }

	public void SoundBtn()
	{
		// The flag is read before the change and the sprite is chosen for the new state; the flag
		// itself is not written here, only passed on to SoundManager.
		if(GameDataManager.userInfoCache.isSfxOn)
		{
			btn[0].sprite = soundImg[1];
			SoundManager.Instance.SetSound(SoundType.SFX, false);
		}
		else if(!GameDataManager.userInfoCache.isSfxOn)
		{
			btn[0].sprite = soundImg[0];
			SoundManager.Instance.SetSound(SoundType.SFX, true);
		}

		GameDataManager.Instance.SaveUserCache();
	}

	public void MusicBtn()
	{
		// Same pattern as SoundBtn, with btn[1], musicImg and the Bgm sound type.
		if(GameDataManager.userInfoCache.isBgmOn)
		{
			btn[1].sprite = musicImg[1];
			SoundManager.Instance.SetSound(SoundType.Bgm, false);
		}
		else if(!GameDataManager.userInfoCache.isBgmOn)
		{
			btn[1].sprite = musicImg[0];
			SoundManager.Instance.SetSound(SoundType.Bgm, true);
		}
		GameDataManager.Instance.SaveUserCache();
	}
}
