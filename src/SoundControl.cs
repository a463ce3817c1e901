/*
 * Plays sound effects and one background track through a single persistent object. Its static
 * methods do nothing until Start has registered the instance. Effects and music are loaded by name
 * from the Sounds folder in Resources.
 */
using UnityEngine;
using System.Collections;

public class SoundControl : MonoBehaviour
{
    static SoundControl _soundControl;
    AudioSource background;

    // Use this for initialization
    void Start ()
    {
        _soundControl = this;
        // The object survives scene loads, so music started in one scene keeps playing in the
        // next.
        DontDestroyOnLoad(this.gameObject);
	}

    public static SoundControl Instance
    {
        get
        {
            return _soundControl;
        }
    }

    public static void PlayEffect(AudioClip audioClip)
    {
        if(_soundControl != null)
        {
            Instance.PlaySoundEffect(audioClip);
        }
    }

    public static void PlayEffect(string fileName)
    {
        if (_soundControl != null)
        {
            Instance.PlaySoundEffect(fileName);
        }
    }

    public static void PlayBackground(AudioClip audioClip, bool loop = true)
    {
        if (_soundControl != null)
        {
            // The background source is created on first use and then reused, so a new track
            // replaces the current one.
            if(Instance.background == null)
            {
                Instance.background = Instance.gameObject.AddComponent<AudioSource>();
            }
            AudioSource audioSource = Instance.background;
            audioSource.loop = loop;
            audioSource.playOnAwake = false;
            audioSource.clip = audioClip;
            audioSource.Play();
        }
    }

    public static void PlayBackground(string fileName, bool loop = true)
    {
        if (_soundControl != null)
        {
            AudioClip audioClip = Resources.Load<AudioClip>("Sounds/" + fileName);
            PlayBackground(audioClip,loop);
        }
    }

    public static void PauseBackground()
    {
        if (_soundControl != null)
        {
            Instance.background.Pause();
        }
    }

    public static void PlayButton()
    {
        PlayEffect("Button");
    }

    void PlaySoundEffect(AudioClip audioClip)
    {
        // Each effect gets its own AudioSource so overlapping sounds do not cut each other off.
        // The source is destroyed after 2 seconds, which stops any clip longer than that.
        AudioSource audioSource = this.gameObject.AddComponent<AudioSource>();
        audioSource.loop = false;
        audioSource.playOnAwake = false;
        audioSource.clip = audioClip;
        audioSource.Play();
        RemoveAudioSource(audioSource);
    }

    void PlaySoundEffect(string fileName)
    {
        // Resources.Load returns null when no clip matches the name.
        AudioClip audioClip = Resources.Load<AudioClip>("Sounds/" + fileName);
        PlaySoundEffect(audioClip);
    }

    void RemoveAudioSource(AudioSource audioSource)
    {
        StartCoroutine(RemoveAudioSource(2, audioSource));
    }

    IEnumerator RemoveAudioSource(float delay,AudioSource audioSource)
    {
        yield return new WaitForSeconds(delay);
        Destroy(audioSource);
    }
}
