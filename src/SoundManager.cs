/*
 * Plays looping music on an AudioSource that Initialize adds and one-shot sounds on a second
 * source added on first use, both on the manager's own GameObject; clips are cached by name after
 * their first load. Until Initialize runs, SetMusicMute only stores the setting.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Plays the looping music and the one-shot sounds under Sound/. Sound and music mute are kept
/// in PlayerPrefs; a muted sound is not played at all.
/// </summary>
public class SoundManager : MonoSingleton<SoundManager>
{
    private const string KEY_SOUND_MUTE = "SoundMute";
    private const string KEY_MUSIC_MUTE = "MusicMute";

    private AudioSource musicSource;
    private AudioSource soundSource;
    private Dictionary<string, AudioClip> clips = new Dictionary<string, AudioClip>();

    public void Initialize()
    {
        if (musicSource == null)
        {
            musicSource = gameObject.AddComponent<AudioSource>();
            musicSource.clip = Resources.Load<AudioClip>(GlobalConst.SOUND_BGM);
            musicSource.loop = true;
        }
        // Muted music is not started here; a later unmute through SetMusicMute starts it.
        musicSource.mute = IsMusicMute();
        if (!musicSource.mute && !musicSource.isPlaying)
        {
            musicSource.Play();
        }
    }

    public void PlaySound(string name, float volume = 1f, float pitch = 1f)
    {
        if (IsMute())
        {
            return;
        }
        AudioClip clip;
        // A missing clip is logged on every call because it is never cached.
        if (!clips.TryGetValue(name, out clip) || clip == null)
        {
            clip = Resources.Load<AudioClip>(GlobalConst.PATH_SOUND + name);
            if (clip == null)
            {
                Debug.LogWarning("no sound " + name);
                return;
            }
            clips[name] = clip;
        }
        if (soundSource == null)
        {
            soundSource = gameObject.AddComponent<AudioSource>();
        }
        // Pitch is set on the shared source, so it also applies to one-shots still playing on it.
        soundSource.pitch = pitch;
        soundSource.PlayOneShot(clip, volume);
    }

    public bool IsMute()
    {
        // Only a stored 1 means muted; an unset key reads 0.
        return PlayerPrefs.GetInt(KEY_SOUND_MUTE, 0) == 1;
    }

    public bool IsMusicMute()
    {
        return PlayerPrefs.GetInt(KEY_MUSIC_MUTE, 0) == 1;
    }

    public void SetSoundMute(bool mute)
    {
        PlayerPrefs.SetInt(KEY_SOUND_MUTE, mute ? 1 : 0);
        PlayerPrefs.Save();
    }

    public void SetMusicMute(bool mute)
    {
        PlayerPrefs.SetInt(KEY_MUSIC_MUTE, mute ? 1 : 0);
        PlayerPrefs.Save();
        if (musicSource != null)
        {
            musicSource.mute = mute;
            if (!mute && !musicSource.isPlaying)
            {
                musicSource.Play();
            }
        }
    }
}
