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
            if(Instance.background == null)
            {
                Instance.background = Instance.gameObject.AddComponent<AudioSource>();
            }
            AudioSource _audioSource = Instance.background;
            _audioSource.loop = loop;
            _audioSource.playOnAwake = false;
            _audioSource.clip = audioClip;
            _audioSource.Play();
        }
    }

    public static void PlayBackground(string fileName, bool loop = true)
    {
        if (_soundControl != null)
        {
            AudioClip _audioClip = Resources.Load<AudioClip>("Sounds/" + fileName);
            PlayBackground(_audioClip,loop);
        }
    }

    public static void PauseBackground()
    {
        if (_soundControl != null)
        {
            AudioSource _audioSource = Instance.background;
            _audioSource.Pause();
        }
    }

    public static void PlayButton()
    {
        PlayEffect("Button");
    }

    void PlaySoundEffect(AudioClip audioClip)
    {
        AudioSource _audioSource = this.gameObject.AddComponent<AudioSource>();
        _audioSource.loop = false;
        _audioSource.playOnAwake = false;
        _audioSource.clip = audioClip;
        _audioSource.Play();
        RemoveAudioSouce(_audioSource);
    }

    void PlaySoundEffect(string fileName)
    {
        AudioClip _audioClip = Resources.Load<AudioClip>("Sounds/" + fileName);
        PlaySoundEffect(_audioClip);
    }

    void RemoveAudioSouce(AudioSource audioSouce)
    {
        StartCoroutine(RemoveAudioSouce(2, audioSouce));
    }

    IEnumerator RemoveAudioSouce(float delay,AudioSource audioSource)
    {
        yield return new WaitForSeconds(delay);
        Destroy(audioSource);
    }
}
