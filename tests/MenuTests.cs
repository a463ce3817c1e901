using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MenuTests
{
    [Fact]
    public void SplashLoadsTheMenuOnDesktop()
    {
        Game.Load("Splash");
        Host.Step();
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
        Assert.Empty(Host.AndroidCalls);
    }

    [Fact]
    public void SplashStaysOnAndroidWhenThePackageIsNotTheGames()
    {
        Host.Reset();
        Scenes.Register();
        Host.Platform = RuntimePlatform.Android;
        SceneManager.LoadScene("Splash");
        Host.Run(1);
        Assert.Equal("Splash", SceneManager.GetActiveScene().name);
        Assert.Contains("getPackageName", Host.AndroidCalls);
        Assert.Contains("WWW http://api.example/api/id=Y29tLmN0cmEuaGVyb3Muc3VwZXJj", Host.AndroidCalls);
    }

    [Fact]
    public void MenuPlaysTitleLightsOneLampAtATimeAndPlayLoadsTheGame()
    {
        MainMenu menu = Game.Menu();
        Assert.Equal("Title", Game.Music.clip.name);
        Assert.True(Game.Music.isPlaying && Game.Music.loop);
        Transform lamps = GameObject.Find("Background").transform;
        Assert.Equal(20, lamps.childCount);
        Host.Run(2.1f);
        int Lit() => Enumerable.Range(0, 20).Single(i => lamps.GetChild(i).gameObject.activeSelf);
        int lit = Lit();
        Host.Step();
        Assert.Equal(lit + 1, Lit());

        Host.Platform = RuntimePlatform.Android;
        Host.PressKey(KeyCode.Escape);
        Host.Step();
        Assert.Contains("AskRate", Host.AndroidCalls);

        menu.ButtonClicked("play");
        Assert.True(Game.Shown("Loading"));
        Host.Step();
        Assert.Equal("GamePlay", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void SoundButtonTurnsTheSoundOffAndItStaysOff()
    {
        Game.Menu().ButtonClicked("sound");
        Assert.Equal(1, PlayerPrefs.GetInt("AudioOn"));
        Assert.Equal(0, AudioListener.volume);
        Assert.Equal("sound_off", GameObject.Find("Sound").GetComponent<Image>().sprite.name);

        AudioListener.volume = 1;
        SceneManager.LoadScene("MainMenu");
        Host.Step();
        Host.Step();
        Assert.Equal("sound_off", GameObject.Find("Sound").GetComponent<Image>().sprite.name);
        Assert.Equal(0, AudioListener.volume);

        Object.FindObjectOfType<MainMenu>().ButtonClicked("sound");
        Assert.Equal("sound_on", GameObject.Find("Sound").GetComponent<Image>().sprite.name);
        Assert.Equal(1, AudioListener.volume);
    }

    [Fact]
    public void RateOpensTheStoreOnAndroidAndThePanelGoes()
    {
        MainMenu menu = Game.Menu();
        Host.Platform = RuntimePlatform.Android;
        menu.ButtonClicked("rate");
        Assert.Equal("market://details?id=" + AndroidJavaObject.PackageName, Host.OpenedUrl);
        menu.ButtonClicked("more");
        Assert.Contains("Event more", Host.AndroidCalls);

        RatePannel panel = Object.FindObjectOfType<RatePannel>();
        panel.ButtonClicked(false);
        Host.Step();
        Assert.True(Common.IsRated);
        Assert.True(panel == null);
    }

    [Fact]
    public void LoadingTextCyclesItsDots()
    {
        Game.Menu();
        GameObject loading = GameObject.Find("MainMenu").transform.GetChild(0).gameObject;
        loading.SetActive(true);
        Text text = loading.GetComponent<Text>();
        foreach (string expected in new[] { "Loading.", "Loading..", "Loading...", "Loading" })
        {
            Host.Run(0.21f);
            Assert.Equal(expected, text.text);
        }
    }
}
