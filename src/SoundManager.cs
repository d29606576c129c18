/*
 * Plays music, effect and UI clips by name through three audio sources, and keeps their volumes in
 * step with the saved sound and music flags in Global.player. The first instance becomes the
 * static instance, survives scene loads, and mutes or unmutes every source on the pause and resume
 * events. The preference setters write Global.player and save it, so Awake applies those flags
 * again as volumes on later instances.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class SoundManager : Singleton<SoundManager>
{
    /// <summary>
    /// Value that callers restore AudioListener.volume to when leaving a pause.
    /// </summary>
    public static float MAX_VOLUME = 1f;

    public List<AudioClip> listSoundUI;
    public List<AudioClip> listSoundFx;
    public List<AudioClip> listMusic;

    /// <summary>
    /// Static, so it stays true across scene loads; only the first Awake assigns the instances,
    /// registers the pause handlers and calls DontDestroyOnLoad.
    /// </summary>
    public static bool existed = false;

    public GameObject LoadingCanvas;

    public AudioSource fxSource;
    public AudioSource musicSource;
    public AudioSource uiSource;
    public static SoundManager instance;

    /// <summary>
    /// False in a GDBuild build, so Start hands the first home music to CheckAutoPlay there; Start
    /// then sets it to true either way, so later Starts play directly.
    /// </summary>
    public static bool autoPlay = !GameDistribution.GDBuild;

    private void Start()
    {
        Debug.Log("This is called - " + autoPlay);
        if (autoPlay)
        {
            PlayHomeMusic();
        }
        else
        {
            if (GameDistribution.GDBuild)
            {
                GameDistribution.Instance.CheckAutoPlay();
            }

            autoPlay = true;
        }
    }

    public void PlayHomeMusic()
    {
        autoPlay = true;
        if (SceneManager.GetActiveScene().name.Equals("Home"))
        {
            SoundManager.instance.StopMusic();


            // Picks one of the two home tracks with even odds.
            if (UnityEngine.Random.Range(0, 1f) < 0.5)
                SoundManager.instance.PlayMusic("Home 1", true);
            else
                SoundManager.instance.PlayMusic("Home 2", true);
        }
    }

    void Awake()
    {
        if (!existed)
        {
            instance = this;
            _instance = this;

            GameDistribution.OnPauseGame += MuteAll;
            GameDistribution.OnResumeGame += UnmuteAll;

            DontDestroyOnLoad(gameObject);
            existed = true;
        }

        // Runs on every instance and applies the saved flags only as volume 0; when a flag is on,
        // the source keeps its own volume.
        if (!Global.player.sound)
        {
            fxSource.volume = 0;
            uiSource.volume = 0;
        }

        if (!Global.player.music)
        {
            musicSource.volume = 0;
        }
    }

    public int GetSoundPref()
    {
        if (Global.player.sound)
        {
            return 1;
        }
        else
        {
            return 0;
        }
    }

    public void SetSoundPref(int value)
    {
        if (value == 0)
        {
            Global.player.sound = false;

            fxSource.volume = 0;
            uiSource.volume = 0;
        }
        else
        {
            Global.player.sound = true;

            fxSource.volume = 1f;
            uiSource.volume = 1f;
        }
        // Saves the whole player record on each toggle.
        Data.Instance.SaveData(Global.player);
    }

    public void MuteAll()
    {
        Debug.Log("Mute all source!");
        // Uses mute instead of volume so the preference volumes are kept and UnmuteAll brings them
        // back unchanged.
        fxSource.mute = true;
        uiSource.mute = true;
        musicSource.mute = true;
    }

    public void UnmuteAll()
    {
        fxSource.mute = false;
        uiSource.mute = false;
        musicSource.mute = false;
    }

    public int GetMusicPref()
    {
        if (Global.player.music)
        {
            return 1;
        }
        else
        {
            return 0;
        }
    }

    public void SetMusicPref(int value)
    {
        if (value == 0)
        {
            Global.player.music = false;
            musicSource.volume = 0;
        }
        else
        {
            Global.player.music = true;
            musicSource.volume = 1f;
        }
        Data.Instance.SaveData(Global.player);
    }

    public void PlayMusic(string clipName, bool isLoop)
    {
        // Matches by clip name in a linear scan. An unknown name does nothing, and if names
        // repeat, each match restarts musicSource, so the last match is the one heard.
        for (int i = 0; i < listMusic.Count; i++)
        {
            if (clipName == listMusic[i].name)
            {
                musicSource.clip = listMusic[i];
                musicSource.loop = isLoop;
                musicSource.Play();
            }
        }
    }

    public void StopMusic()
    {
        musicSource.Stop();
    }

    public void PlaySoundFx(string clipName)
    {
        for (int i = 0; i < listSoundFx.Count; i++)
        {
            if (clipName == listSoundFx[i].name)
            {
                // PlayOneShot layers clips, so repeated calls or duplicate names overlap instead
                // of cutting each other off.
                fxSource.PlayOneShot(listSoundFx[i]);
            }
        }
    }

    public void StopSoundFx()
    {
        fxSource.loop = false;
        fxSource.Stop();
    }

    public void PlaySoundUI(string clipName, bool isLoop = false)
    {
        for (int i = 0; i < listSoundUI.Count; i++)
        {
            if (clipName == listSoundUI[i].name)
            {
                uiSource.clip = listSoundUI[i];
                uiSource.loop = isLoop;
                uiSource.Play();
            }
        }
    }

    public void StopSoundUI()
    {
        uiSource.loop = false;
        uiSource.Stop();
    }

    public void StopAllSound()
    {
        fxSource.Stop();
        uiSource.Stop();
        musicSource.Stop();
    }
}
