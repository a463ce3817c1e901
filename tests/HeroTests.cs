using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class HeroTests
{
    [Fact]
    public void GameStartsAfterTwoSecondsWithMusicAndLives()
    {
        Game.Open();
        Host.Step();
        Assert.Equal("level_1", Game.Music.clip.name);
        Assert.Equal(5, GameObject.Find("Lives").transform.childCount);
        Assert.False(Game.Shown("Control"));
        Host.Run(2.1f);
        Assert.Equal(GameState.Playing, GamePlayControl.GameState);
        Assert.Equal(4, GameHUD.Instance.HeroHeath);
        Assert.Equal(4, GameObject.Find("Lives").transform.childCount);
        Assert.True(Game.Shown("Control"));
        float y = Hero.Instance.transform.position.y;
        Host.Run(0.3f);
        Assert.True(Hero.Instance.transform.position.y < y - 0.2f);
        Host.Run(1);
        Assert.Equal(HeroState.Idle, Hero.Instance.State);
    }

    [Fact]
    public void AxesWalkTurnLookUpAndLieAndTheCameraNeverGoesBack()
    {
        Hero hero = Game.Play(10);
        Host.SetAxis("Horizontal", 1);
        Host.Run(1);
        Assert.Equal(12, hero.transform.position.x, 0);
        Assert.True(Camera.main.transform.position.x > 11);
        Host.SetAxis("Vertical", 1);
        Host.Run(0.1f);
        Assert.Equal(HeroState.LookUpCross, hero.State);
        Host.SetAxis("Horizontal", -1);
        float cameraX = Camera.main.transform.position.x;
        Host.Run(1);
        Assert.Equal(-1, hero.transform.localScale.x);
        Assert.True(hero.transform.position.x < 11);
        Assert.True(Camera.main.transform.position.x >= cameraX);
        Host.SetAxis("Horizontal", 0);
        Host.Run(0.1f);
        Assert.Equal(HeroState.LookUp, hero.State);
        Host.SetAxis("Vertical", -1);
        Host.Run(0.1f);
        Assert.Equal(HeroState.Lie, hero.State);
    }

    [Fact]
    public void JumpReachesTheLedgeAndLyingJumpDropsThroughIt()
    {
        Hero hero = Game.Play(16);
        Host.SetButton("Jump", true);
        Host.Run(0.1f);
        Host.SetButton("Jump", false);
        Assert.Equal(HeroState.Jump, hero.State);
        Host.Run(1.5f);
        Assert.Equal(0.1f, hero.transform.position.y, 1);
        Host.SetAxis("Vertical", -1);
        Host.Run(0.1f);
        Host.SetButton("Jump", true);
        Host.Run(0.05f);
        Host.SetButton("Jump", false);
        Host.Run(1.5f);
        Assert.Equal(-2.4f, hero.transform.position.y, 1);
    }

    [Fact]
    public void HeroSwimsDivesAndClimbsOutOfTheWater()
    {
        Hero hero = Game.Play(45);
        Host.Run(0.4f);
        Assert.Equal(-3f, hero.transform.position.y, 1);
        Assert.True(Game.Shown("SeaEnter(Clone)"));
        Host.SetAxis("Vertical", -1);
        Host.Run(0.1f);
        Assert.True(hero.IsDive);
        Assert.False(GameObject.Find("HeroTrigger").GetComponent<BoxCollider2D>().enabled);
        Host.SetAxis("Vertical", 0);
        Host.SetAxis("Horizontal", 1);
        Host.Run(5);
        Assert.True(hero.transform.position.x > 52);
        Assert.Equal(-2.4f, hero.transform.position.y, 1);
    }

    [Fact]
    public void HeroBulletKillsARunnerAndTheScoreGrowsByItsScore()
    {
        Game.Play(0);
        EnemyRun runner = Game.Make<EnemyRun>("Prefabs/Enemies/EnemyRun", 5, -2.7f);
        runner.transform.localScale = new Vector3(-1, 1, 1);
        Host.Run(2);
        Assert.True(runner == null);
        Assert.Equal(100, GameHUD.Instance.Score);
    }

    [Fact]
    public void WeaponsFireTheirBulletsAimedByTheHerosState()
    {
        Hero hero = Game.Play(0);
        hero.BulletType = BulletType.S;
        Assert.Equal("P_S_1", Game.Field<Image>(GameHUD.Instance, "_imagePower").sprite.name);
        Assert.Equal(1000, GameHUD.Instance.Score);
        Host.Run(0.5f);
        var spread = Game.Seen<HeroBullet>(0.55f);
        Assert.Equal(5, spread.Count);
        Assert.Equal(5, spread.Select(b => b.GetComponent<Rigidbody2D>().velocity.y).Distinct().Count());

        hero.BulletType = BulletType.L;
        HeroBullet laser = Game.Seen<HeroBullet>(1.1f).Last();
        Assert.Equal(BulletType.L, laser.Type);
        Assert.Equal("Gun", laser.transform.parent.name);

        hero.BulletType = BulletType.F;
        Host.SetAxis("Vertical", 1);
        Host.Run(0.5f);
        HeroBullet up = Game.Seen<HeroBullet>(0.45f).Last();
        Assert.Equal(BulletType.F, up.Type);
        Assert.True(up.GetComponent<Rigidbody2D>().velocity == new Vector2(0, 5));
    }

    [Fact]
    public void EnemyBulletKillsTheHeroWhoIsRebornShieldedWithALifeLess()
    {
        Hero hero = Game.Play(0);
        Host.Run(3);
        EnemyBullet bullet = Game.Make<EnemyBullet>("Prefabs/Bullets/EnemyBullet", 1.5f, -2.4f);
        bullet.StartFly(new Vector2(-3, 0));
        Host.Run(0.5f);
        Assert.Equal(HeroState.Dying, hero.State);
        Assert.True(bullet == null);
        Host.Run(3);
        Assert.Equal(3, GameHUD.Instance.HeroHeath);
        Assert.True(Game.Shown("Shield"));
        Host.Run(6.1f);
        Assert.False(Game.Shown("Shield"));

        GameHUD.Instance.HeroHeath = 0;
        hero.State = HeroState.Dying;
        Host.Run(3.1f);
        Assert.True(Game.Shown("GameOverBanner"));
        Assert.Equal(0, Time.timeScale);
        Assert.Equal("over", Game.Music.clip.name);
        Assert.False(Game.Music.loop);
    }

    [Fact]
    public void HudButtonsPauseResumeContinueOnceReplayAndGoToTheMenu()
    {
        Game.Play(0);
        GameHUD hud = GameHUD.Instance;
        hud.ButtonClicked("pause");
        Assert.Equal(0, Time.timeScale);
        Assert.True(Game.Shown("PauseBanner"));
        hud.ButtonClicked("resume");
        Assert.Equal(1, Time.timeScale);
        Assert.False(Game.Shown("PauseBanner"));

        hud.HeroHeath = -1;
        Assert.True(Game.Shown("ButtonContinueAds"));
        hud.ButtonClicked("ads");
        Assert.Equal(2, hud.HeroHeath);
        Assert.Equal(1, Time.timeScale);
        Assert.False(Game.Shown("GameOverBanner"));
        Host.Step();
        Assert.Equal(HeroState.Reborn, Hero.Instance.State);
        Assert.Equal(1, hud.HeroHeath);
        hud.HeroHeath = -1;
        Assert.True(Game.Shown("GameOverBanner"));
        Assert.False(Game.Shown("ButtonContinueAds"));

        hud.ButtonClicked("replay");
        Host.Run(0.1f);
        Assert.Equal("GamePlay", SceneManager.GetActiveScene().name);
        Assert.NotSame(hud, GameHUD.Instance);
        GameHUD.Instance.ButtonClicked("main");
        Host.Step();
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
    }
}
