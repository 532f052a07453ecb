/*
 * Plays background music and sound effects from one persistent object, keeping volumes and mute
 * flags in PlayerPrefs through SaveGameTools. Music goes through a single main source, created on
 * first use, that crossfades when the clip changes. One-shot effects share one click source, and
 * other effects draw from a pool that grows whenever every pooled source is busy. The volume
 * setters push the new value to live sources and save it, and Awake reads the saved values so
 * sources created later start at them.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 音频管理器
/// </summary>
public class AudioManager : MonoSingleton<AudioManager>
{
    /// <summary>
    /// Loaded in Awake, with 0.5 as the default when nothing is saved, and the target of every
    /// main-music fade-in.
    /// </summary>
    public float mainSourceVolume;
    public float effectSourceVolume;
    public AudioSource mainSource;

    public AudioSource clickSource;
    public List<AudioSource> effectAudioSources = new List<AudioSource>();

    public void Awake()
    {
        mainSourceVolume = Singleton<SaveGameTools>.Instance.GetPlayerFloatData(SaveConstant.MAINSOURCEVOLUME,0.5f);
        effectSourceVolume = Singleton<SaveGameTools>.Instance.GetPlayerFloatData(SaveConstant.EFFECTSOURCEVOLUME, 0.5f);
    }

    public void PlayEffectAudio(string clipName, bool isOneShoot)
    {
        AudioClip clip = LoadResources.Load<AudioClip>("Audio/" + clipName);
        if (clip == null)
        {
            Debug.LogError("音频文件 " + clipName + " 未找到");
        }
        // The clip is still passed on when loading fails, so the error log is the only sign of a
        // missing file.
        PlayEffectAudio(clip, isOneShoot);
    }

    public void PlayEffectAudio(AudioClip clip, bool isOneShoot)
    {
        if(isOneShoot)
        {
            // Created on the first one-shot request. One-shot clips overlap on this single source,
            // and StopEffectAudio does not touch them because it only walks the pool.
            if(clickSource == null)
            {
                GameObject obj = new GameObject("clickSource");
                clickSource = obj.AddComponent<AudioSource>();
                clickSource.loop = false;
                clickSource.playOnAwake = false;
                clickSource.volume = effectSourceVolume;
                clickSource.mute = Singleton<SaveGameTools>.Instance.GetPlayerIntData(SaveConstant.EFFECTSOURCEMUTE, 0) == 1;
                clickSource.transform.parent = this.transform;

            }
            clickSource.PlayOneShot(clip);
            return;
        }
        AudioSource source = GetEffectAudioSource();
        // Re-enabling is needed because StopEffectAudio disables sources instead of stopping them,
        // so a pooled source may come back disabled.
        source.enabled = true;
        source.clip = clip;
        source.Play();
    }

    public void StopEffectAudio()
    {
        // Disabling a playing source halts it, and since it then reports not playing,
        // GetEffectAudioSource can hand it out again.
        for (int i = 0; i < effectAudioSources.Count; i++)
        {
            if (effectAudioSources[i].isPlaying)
            {
                effectAudioSources[i].enabled = false;
            }
        }
    }

    /// <summary>
    /// Reuses the first idle source; the pool only grows, and new sources start at the current
    /// effect volume and the saved effect mute.
    /// </summary>
    private AudioSource GetEffectAudioSource()
    {
        for (int i = 0; i < effectAudioSources.Count; i++)
        {
            if (!effectAudioSources[i].isPlaying)
            {
                return effectAudioSources[i];
            }
        }

        AudioSource source = new GameObject("effectSource").AddComponent<AudioSource>();
        source.loop = false;
        source.playOnAwake = false;
        source.volume = effectSourceVolume;
        source.mute = Singleton<SaveGameTools>.Instance.GetPlayerIntData(SaveConstant.EFFECTSOURCEMUTE, 0) == 1;
        source.transform.parent = this.transform;
        effectAudioSources.Add(source);
        return source;
    }

    public void PlayMianAudio(AudioClip clip,bool isLoop)
    {
        if(mainSource == null)
        {
            // A source made here starts unmuted, because the saved main mute flag is only written,
            // by SetMainAuidoAble, and never read in this class.
            GameObject obj = new GameObject("mainAudioSource");
            mainSource = obj.AddComponent<AudioSource>();
            mainSource.volume = mainSourceVolume;
            mainSource.transform.parent = this.transform;
        }

        // With mainSourceVolume at 0.5, the current track fades from 0.5 to 0 over one second,
        // then the new clip starts and fades from 0 to 0.5 over another second. The fade-out
        // starts from the stored volume, not the source's current volume, and each getter only
        // supplies its tween's start value.
        if(mainSource.isPlaying)
        {
            float fristvolume = mainSourceVolume;
            DOTween.To(() => fristvolume, (volume) =>
            {
                mainSource.volume = volume;
            }, 0f, 1f).OnComplete(() => {
                mainSource.loop = isLoop;
                mainSource.clip = clip;
                mainSource.Play();
                float startVolume = 0f;
                DOTween.To(() => startVolume, (volume) =>
                {
                    mainSource.volume = volume;
                }, mainSourceVolume, 1f);
            });
        }
        else
        {
            mainSource.loop = isLoop;
            mainSource.clip = clip;
            mainSource.Play();
            float startVolume = 0f;
            DOTween.To(() => startVolume, (volume) =>
            {
                mainSource.volume = volume;
            }, mainSourceVolume, 1f);
        }
    }

    public void PlayMianAudio(string clipName,bool isLoop = true)
    {
        AudioClip clip = LoadResources.Load<AudioClip>("Audio/" + clipName);
        PlayMianAudio(clip, isLoop);
    }

    public void SetMainAudioVolume(float volume)
    {
        mainSourceVolume = volume;
        // mainSource must already exist, so PlayMianAudio or an assigned source has to come first.
        mainSource.volume = mainSourceVolume;
        Singleton<SaveGameTools>.Instance.SetPlayerData(SaveConstant.MAINSOURCEVOLUME, volume);
    }

    public void SetEffectAudioVolume(float volume)
    {
        effectSourceVolume = volume;
        // Sources created later read effectSourceVolume when they are made, so updating the field
        // covers them too.
        foreach (AudioSource item in effectAudioSources)
        {
            item.volume = volume;
        }
        if (clickSource != null)
        {
            clickSource.volume = volume;
        }
        Singleton<SaveGameTools>.Instance.SetPlayerData(SaveConstant.EFFECTSOURCEVOLUME, volume);
    }

    public void SetMainAuidoAble(bool ismute)
    {
        // This also needs a non-null mainSource. The flag is saved as 1 for muted and 0 otherwise.
        mainSource.mute = ismute;
        if(ismute)
        {
            Singleton<SaveGameTools>.Instance.SetPlayerData(SaveConstant.MAINSOURCEMUTE, 1);
        }
        else
        {
            Singleton<SaveGameTools>.Instance.SetPlayerData(SaveConstant.MAINSOURCEMUTE, 0);
        }
    }

    /// <summary>
    /// Sources created after this call take the saved flag when they are made.
    /// </summary>
    public void SetEffectAuidoAble(bool ismute)
    {
        foreach (AudioSource item in effectAudioSources)
        {
            item.mute = ismute;
        }
        if (clickSource != null)
        {
            clickSource.mute = ismute;
        }

        if (ismute)
        {
            Singleton<SaveGameTools>.Instance.SetPlayerData(SaveConstant.EFFECTSOURCEMUTE, 1);
        }
        else
        {
            Singleton<SaveGameTools>.Instance.SetPlayerData(SaveConstant.EFFECTSOURCEMUTE, 0);
        }
    }
}
