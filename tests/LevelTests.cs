using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class LevelTests
{
    [Fact]
    public void ShotPowerUpDropsAnItemThatLandsAndGivesItsWeapon()
    {
        Game.Open();
        Object.Destroy(GameObject.Find("Spiner"));
        Hero hero = Game.Begin(21);
        PowerUp item = Game.Seen<PowerUp>(3).Single();
        Host.Run(1.5f);
        Assert.Equal(RigidbodyType2D.Kinematic, item.GetComponent<Rigidbody2D>().bodyType);
        Assert.Equal(-2.75f, item.transform.position.y, 1);
        Host.SetAxis("Horizontal", 1);
        Host.Run(3);
        Assert.True(item == null);
        Assert.Equal(BulletType.S, hero.BulletType);
        Assert.True(GameHUD.Instance.Score >= 1000);
        Assert.Equal("P_S_1", Game.Field<Image>(GameHUD.Instance, "_imagePower").sprite.name);
    }

    [Fact]
    public void PowerUpsOpenOnlyOnScreenAndTheFlyingOneCrossesIt()
    {
        Game.Play(0);
        Assert.Equal(PowerUpBase.PowerUpBaseState.Close, Object.FindObjectOfType<PowerUpStatic>().State);
        PowerUpFly fly = Object.FindObjectOfType<PowerUpFly>();
        Assert.Equal(PowerUpBase.PowerUpBaseState.Readly, fly.State);
        float x = fly.transform.position.x;
        Host.Run(1);
        Assert.Equal(x + 1, fly.transform.position.x, 1);
        Game.Begin(21);
        Assert.Equal(PowerUpBase.PowerUpBaseState.Opening, Object.FindObjectOfType<PowerUpStatic>().State);
    }

    [Fact]
    public void HeroOnTheBridgeBlowsItUpLeftToRight()
    {
        Game.Play(36);
        Host.SetAxis("Horizontal", 1);
        bool Exploding(string piece) => Object.FindObjectsOfType<DestroyControl>().Any(e => e.transform.parent?.name == piece);
        for (int i = 0; i < 180 && !Exploding("Bridge_0"); i++)
        {
            Host.Step();
        }
        Assert.False(Exploding("Bridge_4"));
        Host.Run(0.7f);
        Assert.False(Game.Shown("Bridge_0"));
        Assert.True(Game.Shown("Bridge_4"));
        Host.Run(2);
        Assert.Equal(0, GameObject.Find("Bridge").transform.childCount);
    }

    [Fact]
    public void ExplosionsAndSplashesAppearWithTheirSoundAndGo()
    {
        Hero hero = Game.Play(0);
        Transform tank = GameObject.Find("Tank").transform;
        GamePlayControl.AddExplosive(new Vector3(2, 1, 0), 2);
        GamePlayControl.AddExplosive(tank, new Vector3(0.5f, 0, 0), 3);
        GamePlayControl.AddSeaEnter(new Vector3(1, 1, 0), hero.transform);
        var effects = Object.FindObjectsOfType<DestroyControl>();
        Assert.Contains(effects, e => e.transform.position == new Vector3(2, 1, 0) && e.transform.localScale.x == 2);
        Assert.Contains(effects, e => e.transform.parent == tank && e.transform.localPosition == new Vector3(0.5f, 0, 0) && e.transform.localScale.x == 3);
        Assert.Contains(effects, e => e.name == "SeaEnter(Clone)" && e.transform.parent == hero.transform);
        Host.Step();
        Assert.Contains(SoundControl.Instance.GetComponents<AudioSource>(), s => s.clip.name == "Explosive" && s.isPlaying);
        Host.Run(0.6f);
        Assert.DoesNotContain(Object.FindObjectsOfType<DestroyControl>(), e => effects.Contains(e));
    }

    [Fact]
    public void OneSoundControlPlaysEffectsAndTheBackgroundAcrossScenes()
    {
        Game.Play(0);
        SoundControl sound = SoundControl.Instance;
        Assert.Single(Object.FindObjectsOfType<SoundControl>());
        SoundControl.PlayEffect("Jump");
        AudioSource jump = sound.GetComponents<AudioSource>().Last();
        Assert.True(jump.isPlaying && jump.clip.name == "Jump" && !jump.loop);
        Host.Run(2.1f);
        Assert.True(jump == null);
        SoundControl.PlayBackground("over", false);
        Assert.False(Game.Music.loop);
        SoundControl.PauseBackground();
        Assert.False(Game.Music.isPlaying);
        SceneManager.LoadScene("MainMenu");
        Host.Step();
        Host.Step();
        Assert.Same(sound, Object.FindObjectsOfType<SoundControl>().Single());
        Assert.Equal("Title", Game.Music.clip.name);
    }

    [Fact]
    public void ParallaxLayersFollowTheCameraByTheirFactor()
    {
        Game.Play(0);
        string[] names = { "Layer-0", "Layer-1", "Clouds", "Mountains" };
        float[] before = names.Select(n => GameObject.Find(n).transform.position.x).ToArray();
        float camera = Camera.main.transform.position.x;
        Host.SetAxis("Horizontal", 1);
        Host.Run(2);
        Host.SetAxis("Horizontal", 0);
        Host.Run(1);
        float moved = Camera.main.transform.position.x - camera;
        Assert.True(moved > 3);
        float[] factors = { 0.9f, 0.5f, 0.5f, 0.3f };
        for (int i = 0; i < names.Length; i++)
        {
            Assert.Equal(before[i] + moved * factors[i], GameObject.Find(names[i]).transform.position.x, 1);
        }
        Parallax late = new GameObject().AddComponent<Parallax>();
        Scenes.Set(late, "_camera", Camera.main);
        Host.Step();
        Assert.Equal(0, late.transform.position.x);
    }

    [Fact]
    public void SpriteAnimationCyclesOnARendererOrAnImage()
    {
        Game.Load("MainMenu");
        Sprite[] sprites = { Host.Sprite("a"), Host.Sprite("b"), Host.Sprite("c") };
        GameObject onRenderer = new GameObject();
        SpriteRenderer renderer = onRenderer.AddComponent<SpriteRenderer>();
        GameObject onImage = new GameObject();
        Image image = onImage.AddComponent<Image>();
        foreach (GameObject go in new[] { onRenderer, onImage })
        {
            SpriteAnimationHelper helper = go.AddComponent<SpriteAnimationHelper>();
            Scenes.Set(helper, "listSprite", sprites);
            Scenes.Set(helper, "timeChange", 0.1f);
        }
        Host.Run(0.12f);
        Assert.Same(sprites[1], renderer.sprite);
        Assert.Same(sprites[1], image.sprite);
        Host.Run(0.12f);
        Assert.Same(sprites[2], renderer.sprite);
        Assert.Same(sprites[2], image.sprite);
        Host.Run(0.12f);
        Assert.Same(sprites[0], renderer.sprite);
        Assert.Same(sprites[0], image.sprite);
    }

    [Fact]
    public void EditorHelpersShowTheBridgePlaceTheAreasAndBuildTheTree()
    {
        Game.Load("GamePlay");
        foreach (BridgeEX piece in Object.FindObjectsOfType<BridgeEX>())
        {
            piece.transform.localScale = new Vector3(1, 1, 1);
            piece.GetComponent<SpriteRenderer>().sprite = null;
            piece.GetComponent<SpriteAnimationHelper>().enabled = piece.name != "Bridge_2";
        }
        Host.Playing = false;
        Host.Editor = true;
        Host.Step();
        Transform left = GameObject.Find("Bridge_0").transform;
        Assert.Equal(-1, left.localScale.x);
        Assert.Equal("bridge_end", left.GetComponent<SpriteRenderer>().sprite.name);
        Assert.Equal("bridge_water", GameObject.Find("Bridge_2").GetComponent<SpriteRenderer>().sprite.name);
        Assert.True(GameObject.Find("Bridge_2").GetComponent<SpriteAnimationHelper>().enabled);
        Assert.False(GameObject.Find("Bridge_1").GetComponent<SpriteAnimationHelper>().enabled);
        Assert.Equal(Common.ScreenSize.x, GameObject.Find("AreaRight").transform.localPosition.x);
        Assert.Equal(-5, GameObject.Find("AreaBottom").transform.localPosition.y);
        Assert.Equal(0, GameObject.Find("SeaWater").GetComponent<Animator>().GetInteger("state"));

        Tree tree = Object.FindObjectOfType<Tree>();
        tree.AddChild();
        tree.AddChild();
        Assert.Equal(4, tree.transform.childCount);
        Assert.Equal(-0.32f - 3 * 0.64f, tree.transform.GetChild(3).localPosition.y, 3);

        Host.Playing = true;
        Host.Step();
        Assert.Equal(1, GameObject.Find("SeaWater").GetComponent<Animator>().GetInteger("state"));
    }
}
