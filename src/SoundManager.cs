using System.Collections;
using UnityEngine;
using YCLib.Patterns;

/// <summary>
/// Effects play only while isSfxOn; the music source is muted while isBgmOn is off.
/// </summary>
public class SoundManager : Singleton<SoundManager>
{
    public AudioSource bgmSource;
    public AudioSource sfxSource;
    /// <summary>
    /// One clip for each EffectSound, in the enum's order.
    /// </summary>
    public AudioClip[] effectClips;

    /// <summary>
    /// Applies the saved settings and starts the music.
    /// </summary>
    public void PreInit()
    {
        bgmSource.mute = !GameDataManager.userInfoCache.isBgmOn;
        sfxSource.mute = !GameDataManager.userInfoCache.isSfxOn;
        bgmSource.Play();
    }

    public void PlayEffect(EffectSound sound, float delay = 0f)
    {
        if (!GameDataManager.userInfoCache.isSfxOn)
        {
            return;
        }
        if (delay > 0f)
        {
            StartCoroutine(PlayEffectLater(sound, delay));
            return;
        }
        sfxSource.PlayOneShot(effectClips[(int)sound]);
    }

    IEnumerator PlayEffectLater(EffectSound sound, float delay)
    {
        yield return new WaitForSeconds(delay);
        PlayEffect(sound);
    }

    public void SetSound(SoundType type, bool isOn)
    {
        if (type == SoundType.SFX)
        {
            GameDataManager.userInfoCache.isSfxOn = isOn;
            sfxSource.mute = !isOn;
        }
        else
        {
            GameDataManager.userInfoCache.isBgmOn = isOn;
            bgmSource.mute = !isOn;
        }
    }
}
