/*
 * Plays clips from AudioCp through a growing pool of AudioSource components on the single
 * instance's object, reusing any idle source before adding a new one. A saved on/off setting sets
 * the global AudioListener volume and shows forbidenImg when sound is off. Awake has to run first,
 * because the static members reach the clips and the image through Instance.
 */
using System.Collections.Generic;
using UnityEngine;

public class AudioManager : MonoBehaviour
{
    /// <summary>
    /// The getter reads the saved flag and treats a key that was never set as on (1). The setter
    /// stores the listener volume cast to int, so it saves 1 for on and 0 for off.
    /// </summary>
    public static bool Switch
    {
        get
        {
            return PlayerPrefs.GetInt("SoundSwitch", 1) == 1;
        }
        set
        {
            if (value)
            {
                AudioListener.volume = 1f;
            }
            else
            {
                AudioListener.volume = 0f;
            }
            // Needs Instance, which Awake assigns.
            AudioManager.Instance.forbidenImg.SetActive(!value);
            PlayerPrefs.SetInt("SoundSwitch", (int)AudioListener.volume);
        }
    }

    /// <summary>
    /// Applies the saved setting at startup without writing it back.
    /// </summary>
    private void Awake()
    {
        AudioManager.Instance = this;
        if (AudioManager.Switch)
        {
            this.forbidenImg.SetActive(false);
            AudioListener.volume = 1f;
        }
        else
        {
            this.forbidenImg.SetActive(true);
            AudioListener.volume = 0f;
        }
    }

    public static bool IsPlaying
    {
        get
        {
            // Returns true as soon as any pooled source is playing, and false when the pool is
            // empty.
            foreach (AudioSource audioSource in AudioManager.AudioSrc)
            {
                if (audioSource.isPlaying)
                {
                    return true;
                }
            }
            return false;
        }
    }

    /// <summary>
    /// Uses the first idle source. If every source is busy or the pool is empty, it adds a new
    /// AudioSource to Instance's object and keeps it in the pool, so the pool only grows. id must
    /// be a valid index into AudioCp.
    /// </summary>
    public static void Play(int id, bool loop = false)
    {
        foreach (AudioSource audioSource in AudioManager.AudioSrc)
        {
            if (!audioSource.isPlaying)
            {
                audioSource.clip = AudioManager.Instance.AudioCp[id];
                audioSource.volume = AudioManager.VolumeCtrl(id);
                audioSource.loop = loop;
                audioSource.Play();
                return;
            }
        }
        AudioManager.AudioSrc.Add(AudioManager.Instance.gameObject.AddComponent<AudioSource>());
        AudioManager.AudioSrc[AudioManager.AudioSrc.Count - 1].playOnAwake = false;
        AudioManager.AudioSrc[AudioManager.AudioSrc.Count - 1].clip = AudioManager.Instance.AudioCp[id];
        AudioManager.AudioSrc[AudioManager.AudioSrc.Count - 1].volume = AudioManager.VolumeCtrl(id);
        AudioManager.AudioSrc[AudioManager.AudioSrc.Count - 1].loop = loop;
        AudioManager.AudioSrc[AudioManager.AudioSrc.Count - 1].Play();
    }

    /// <summary>
    /// Stops every playing source whose clip is AudioCp[id], which also covers several overlapping
    /// copies of the same clip.
    /// </summary>
    public static void Stop(int id)
    {
        foreach (AudioSource audioSource in AudioManager.AudioSrc)
        {
            if (audioSource.isPlaying && audioSource.clip == AudioManager.Instance.AudioCp[id])
            {
                audioSource.Stop();
            }
        }
    }

    /// <summary>
    /// Returns 1 for every id, so each clip plays at full source volume.
    /// </summary>
    private static float VolumeCtrl(int id)
    {
        return 1f;
    }

    public static AudioManager Instance;

    /// <summary>
    /// Shared by all the static calls and filled only by Play.
    /// </summary>
    private static List<AudioSource> AudioSrc = new List<AudioSource>();

    public GameObject forbidenImg;

    public AudioClip[] AudioCp;
}
