using System.Collections;
using UnityEngine;

/// <summary>
/// Plays the BGM (looped) and the sound effects, at the volumes of the settings.
/// </summary>
public class AudioManager : MonoBehaviour
{
    // フィールド ---
    private static AudioManager instance;
    private AudioSource bgmSource;
    private AudioSource seSource;
    private float bgmVolume = 1f;
    private float seVolume = 1f;
    private Coroutine fadeCoroutine;

    public static AudioManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new GameObject("AudioManager").AddComponent<AudioManager>();
            }
            return instance;
        }
    }

    void Awake()
    {
        // The BGM source is added first, so GetComponent<AudioSource> on this object finds it.
        bgmSource = gameObject.AddComponent<AudioSource>();
        bgmSource.loop = true;
        seSource = gameObject.AddComponent<AudioSource>();
        LoadConfig();
    }

    public void LoadConfig()
    {
        SystemConfig.LoadConfig();
        bgmVolume = SystemConfig.GetBGMVolume();
        seVolume = SystemConfig.GetSEVolume();
    }

    public void OnPlayBGM(string name, float volume)
    {
        // A running fade would keep lowering the new clip's volume, so it is stopped.
        if (fadeCoroutine != null)
        {
            StopCoroutine(fadeCoroutine);
        }
        bgmSource.clip = Resources.Load<AudioClip>(name);
        // The caller's volume is scaled by the setting: 0.8 with a BGM setting of 0.5 plays at
        // 0.4.
        bgmSource.volume = volume * bgmVolume;
        bgmSource.Play();
    }

    public void OnPlaySE(string name)
    {
        seSource.PlayOneShot(Resources.Load<AudioClip>(name), seVolume);
    }

    /// <summary>
    /// Lowers the BGM to silence over seconds of real time, then stops it, or pauses it when isPause.
    /// </summary>
    public void OnFadeOutBGM(float seconds, bool isPause)
    {
        fadeCoroutine = StartCoroutine(FadeOutBGM(seconds, isPause));
    }

    private IEnumerator FadeOutBGM(float seconds, bool isPause)
    {
        float startVolume = bgmSource.volume;
        float startTime = Time.realtimeSinceStartup;
        // Real time, so the time scale does not hold the fade; with seconds 0 or less the loop is
        // skipped and the volume drops at once.
        while (Time.realtimeSinceStartup - startTime < seconds)
        {
            // Linear: from 0.4 over 2 s, the volume is 0.2 after 1 s.
            bgmSource.volume = startVolume * (1f - (Time.realtimeSinceStartup - startTime) / seconds);
            yield return null;
        }
        bgmSource.volume = 0f;
        if (isPause)
        {
            bgmSource.Pause();
        }
        else
        {
            bgmSource.Stop();
        }
    }
}
