/*
 * Runs the title screen. It builds a row of light images from the sprites in a Resources folder
 * and lights them one at a time, in a sweep that pauses two seconds between passes. It also
 * toggles sound and starts loading the game scene when play is pressed.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class MainMenu : MonoBehaviour
{
    [SerializeField]
    GameObject _bg;
    [SerializeField]
    Image _imageSound;
    [SerializeField]
    Sprite _soundOn;
    [SerializeField]
    Sprite _soundOff;
    [SerializeField]
    GameObject _loading;

    /// <summary>
    /// One child image per loaded sprite, kept in sprite order under _bg.
    /// </summary>
    List<GameObject> _listLight;
    float timeCount;
    int index;
	// Use this for initialization
	void Start ()
    {
        Common.Event("mainmenu");
        InitLight();
        // Starting at -2 delays the first sweep by two seconds.
        timeCount = -2;
        UpdateSound();
        SoundControl.PlayBackground("Title");
        _loading.SetActive(false);
    }

    void Update()
    {
        timeCount += Time.deltaTime;
        // Advances at most one light per frame, once more than 0.01 seconds have passed. The index
        // reaches Count, where ShowLight lights nothing, and then resets. Example with three
        // lights: 0, 1, 2, all off, then a two-second pause.
        if(timeCount > 0.01f)
        {
            ShowLight(index);
            index++;
            timeCount = 0;
            if(index > _listLight.Count)
            {
                index = 0;
                timeCount = -2;
            }
        }

        if(Input.GetKeyDown(KeyCode.Escape))
        {
            Common.AskRate();
        }
    }

    public void ButtonClicked(string name)
    {
        switch(name)
        {
            case "play":
                PlayGame();
                break;
            case "sound":
                Common.IsSoundOn = !Common.IsSoundOn;
                UpdateSound();
                break;
            case "rate":
                Common.OpenRate();
                break;
            case "more":
                Common.Event("more");
                break;
            default:
                break;
        }
        // The click sound plays for every name, including unknown ones.
        SoundControl.PlayButton();
    }

    void PlayGame()
    {
        // The loading overlay stays visible while the scene loads asynchronously.
        _loading.SetActive(true);
        SceneManager.LoadSceneAsync("GamePlay");
    }

    void ShowLight(int index)
    {
        for(int i = 0; i < _listLight.Count; i++)
        {
            _listLight[i].SetActive(index == i);
        }
    }

    void InitLight()
    {
        _listLight = new List<GameObject>();
        Sprite[] sprites = Resources.LoadAll<Sprite>("Images/Scene/main_light");
        float width = 96;
        for(int i = 0; i < sprites.Length; i++)
        {
            GameObject lightObject = new GameObject();
            lightObject.transform.parent = _bg.transform;
            lightObject.transform.localScale = new Vector3(1, 1, 1);
            Image image = lightObject.AddComponent<Image>();
            image.sprite = sprites[i];
            image.SetNativeSize();
            // Lights sit side by side 96 units apart, starting from x = -960. The first centre is
            // at -912 and the second at -816.
            lightObject.transform.localPosition = new Vector3( -960 + width/2.0f + width * i, 0, 0);
            _listLight.Add(lightObject);
        }
        // -1 matches no index, so every light starts hidden.
        ShowLight(-1);
    }

    void UpdateSound()
    {
        _imageSound.sprite = Common.IsSoundOn? _soundOn : _soundOff;
        Common.ChangeAudioVolume();
    }
}
