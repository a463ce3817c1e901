using System.Linq;
using UnityEngine;
using Xunit;

public class EnemyTests
{
    [Fact]
    public void RunnersSpawnOffScreenOnTheGroundRunAndShoot()
    {
        Game.Play(18, 0.1f, runners: true);
        EnemyRun runner = Game.Seen<EnemyRun>(2).First();
        Assert.True(System.Math.Abs(runner.transform.position.x - 18) > Common.ScreenSize.x);
        Assert.Equal(-2.7f, runner.transform.position.y, 1);
        float x = runner.transform.position.x;
        Assert.NotEmpty(Game.Seen<EnemyBullet>(6));
        Assert.NotEqual(x, runner.transform.position.x);
    }

    [Fact]
    public void RunnerSplashesIntoWaterAndTheGroupHoldsAtMostEight()
    {
        Game.Play(40, runners: true);
        Transform group = GameObject.Find("EnemyGroup").transform;
        EnemyRun diver = Game.Make<EnemyRun>("Prefabs/Enemies/EnemyRun", 45, -2);
        Assert.Contains(Game.Seen<DestroyControl>(1), e => e.name == "SeaEnter(Clone)");
        Assert.True(diver == null);

        for (int i = 0; i < 8; i++)
        {
            EnemyRun held = Game.Make<EnemyRun>("Prefabs/Enemies/EnemyRun", 30, -2.7f);
            held.transform.parent = group;
            held.enabled = false;
        }
        Host.Run(3.1f);
        Assert.Equal(8, Object.FindObjectsOfType<EnemyRun>().Length);
        Object.Destroy(group.GetChild(0).gameObject);
        Host.Run(3.1f);
        Assert.Equal(8, Object.FindObjectsOfType<EnemyRun>().Length);
    }

    [Fact]
    public void ShotEnemyDiesAtItsMaxHealthOnlyOnceActive()
    {
        Game.Play(0);
        Spiner turret = Object.FindObjectOfType<Spiner>();
        for (int i = 0; i < 3; i++)
        {
            turret.Damage();
        }
        Assert.Equal(EnemyState.Readly, turret.State);
        Game.Begin(24);
        turret.Damage();
        turret.Damage();
        Assert.False(turret.IsDeath);
        turret.Damage();
        Assert.True(turret.IsDeath);
        Assert.Equal(300, GameHUD.Instance.Score);
    }

    [Fact]
    public void TurretTurnsToTheHeroAndFiresBursts()
    {
        Hero hero = Game.Play(24);
        hero.transform.localScale = new Vector3(-1, 1, 1);
        Spiner turret = Object.FindObjectOfType<Spiner>();
        var bullets = Game.Seen<EnemyBullet>(3.1f);
        Assert.Equal(-1, turret.transform.localScale.x);
        Assert.Equal(3, bullets.Count);
        Assert.All(bullets, b => Assert.True(b.GetComponent<Rigidbody2D>().velocity == new Vector2(-3, 0)));

        hero.transform.position = new Vector3(27, 3, 0);
        hero.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
        Vector2 aimed = Game.Seen<EnemyBullet>(3.5f).First().GetComponent<Rigidbody2D>().velocity;
        Assert.True(aimed.x < 0 && aimed.y > 0);
    }

    [Fact]
    public void TurretVariantsHideBetweenBurstsOrFireOnlyLevel()
    {
        Game.Open();
        Spiner turret = Object.FindObjectOfType<Spiner>();
        turret.allowHide = true;
        Hero hero = Game.Begin(27, 3);
        hero.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
        Assert.Equal(-3.2f, turret.transform.position.y, 2);
        var bullets = Game.Seen<EnemyBullet>(4.5f);
        Assert.Equal(3, bullets.Count);
        Assert.Equal(-3.2f, turret.transform.position.y, 2);
        Assert.True(bullets[0].GetComponent<Rigidbody2D>().velocity.y > 0);

        turret.onlyHorizontal = true;
        bullets = Game.Seen<EnemyBullet>(4.5f);
        Assert.Equal(3, bullets.Count);
        Assert.All(bullets, b => Assert.Equal(0, b.GetComponent<Rigidbody2D>().velocity.y, 3));
    }

    [Fact]
    public void TankOpensOnScreenTurnsItsGunShootsAndExplodes()
    {
        Hero hero = Game.Play(44);
        hero.transform.localScale = new Vector3(-1, 1, 1);
        Tank tank = Object.FindObjectOfType<Tank>();
        Host.Run(1);
        Assert.Equal(EnemyState.Close, tank.State);
        Game.Begin(54);
        hero.transform.localScale = new Vector3(-1, 1, 1);
        Assert.Equal(EnemyState.Opening, tank.State);
        EnemyBullet bullet = Game.Seen<EnemyBullet>(2).First();
        Assert.True(bullet.GetComponent<Rigidbody2D>().velocity == new Vector2(-3, 0));
        EnemyGun gun = Game.Field<EnemyGun>(tank, "_enemyGun");
        while (gun.State == EnemyGun.GunState.Idle)
        {
            Host.Step();
        }
        Assert.Equal(EnemyGun.GunState.BeginShot, gun.State);

        GameObject.Find("TankHalf").SetActive(false);
        hero.transform.position = new Vector3(66, -2.4f, 0);
        hero.transform.localScale = new Vector3(1, 1, 1);
        Host.Run(2.5f);
        Assert.Contains(Game.Seen<EnemyBullet>(1.5f), b => b.GetComponent<Rigidbody2D>().velocity == new Vector2(3, 0));

        for (int i = 0; i < 5; i++)
        {
            tank.Damage();
        }
        Assert.Contains(Game.Seen<DestroyControl>(0.5f), e => e.transform.parent == tank.transform);
        Assert.Equal("tank_destroy", tank.GetComponent<SpriteRenderer>().sprite.name);
        Assert.False(tank.transform.GetChild(2).gameObject.activeSelf);
    }

    [Fact]
    public void HalfTankOpensByItsAnimationShootsAndIsGoneAfterItsExplosions()
    {
        Hero hero = Game.Play(64);
        hero.transform.localScale = new Vector3(-1, 1, 1);
        TankHalf tank = Object.FindObjectOfType<TankHalf>();
        Host.Run(0.3f);
        Assert.Equal(EnemyState.Opening, tank.State);
        Assert.NotEmpty(Game.Seen<EnemyBullet>(2));
        Assert.Equal(EnemyState.Readly, tank.State);
        int score = GameHUD.Instance.Score;
        for (int i = 0; i < 5; i++)
        {
            tank.Damage();
        }
        Assert.Equal(score + 500, GameHUD.Instance.Score);
        HeroBullet bullet = Game.Make<HeroBullet>("Prefabs/Bullets/Bullet_N", 70, -2.5f);
        Host.Step();
        Assert.Equal(score + 500, GameHUD.Instance.Score);
        Assert.True(bullet != null);
        Host.Run(1);
        Assert.True(tank == null);
    }

    [Fact]
    public void BossLocksTheCameraFiresLateAndItsDeathClearsTheGame()
    {
        Hero hero = Game.Play(104);
        hero.transform.localScale = new Vector3(-1, 1, 1);
        Boss_1_Center boss = Object.FindObjectOfType<Boss_1_Center>();
        Assert.Empty(Game.Seen<Boss_1_Bullet>(1.5f));
        Assert.Equal(Scenes.BossLock, Camera.main.GetComponent<MainCamera>().MinOffsetX);
        Assert.NotEmpty(Game.Seen<Boss_1_Bullet>(1.5f));

        foreach (Boss_1_Gun gun in Object.FindObjectsOfType<Boss_1_Gun>())
        {
            for (int i = 0; i < 10; i++)
            {
                gun.Damage();
            }
            Assert.True(gun.IsDeath);
        }
        for (int i = 0; i < 20; i++)
        {
            boss.Damage();
        }
        Assert.Equal(GameState.Finish, GamePlayControl.GameState);
        Assert.Empty(Game.Seen<Boss_1_Bullet>(3.5f));
        Assert.True(boss.IsDeath);
        Assert.False(Game.Shown("BossBarrier"));
        Host.Run(12);
        Assert.True(hero.transform.position.x > 118);
        Assert.True(Game.Shown("GameClearBanner"));
        Assert.Equal("clear", Game.Music.clip.name);
        int score = GameHUD.Instance.Score;
        Assert.Equal(score, Common.HighScore);
        Assert.Equal(score.ToString().Length, GameObject.Find("TotalScore").transform.childCount);
        Assert.Equal(score.ToString().Length, GameObject.Find("HighScore").transform.childCount);
    }

    [Fact]
    public void BossBulletArcsDownAndExplodesOnTheGround()
    {
        Game.Play(100);
        Boss_1_Bullet bullet = Game.Make<Boss_1_Bullet>("Prefabs/Bullets/Boss_1_Bullet", 104, 1);
        bullet.StartFly(new Vector2(-3, 1));
        Host.Run(0.1f);
        Assert.True(bullet.transform.position.y > 1);
        var explosions = Game.Seen<DestroyControl>(1.5f);
        Assert.True(bullet == null);
        Assert.Contains(explosions, e => e.transform.position.y < -2.5f && e.transform.position.x < 102);
    }

    [Fact]
    public void HighScoreIsKeptOnlyWhenBeaten()
    {
        Game.Play(0);
        Common.HighScore = 5000;
        GameHUD.Instance.Score = 4000;
        GameHUD.Instance.GameClear();
        Assert.Equal(5000, Common.HighScore);
        Assert.False(Game.Shown("IconHighScore"));

        Game.Play(0);
        Common.HighScore = 5000;
        GameHUD.Instance.Score = 6000;
        GameHUD.Instance.GameClear();
        Assert.Equal(6000, Common.HighScore);
        Assert.True(Game.Shown("IconHighScore"));
    }
}
