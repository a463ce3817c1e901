/*
 * Base behaviour for turret enemies: aim a separate gun object at the hero, fire in bursts and
 * wake up near the screen. Init must run first, because it caches the gun animator and wires
 * ShotState to the gun's callback. CheckShot only triggers the shot animation; the bullet appears
 * when the gun reports Shotting.
 */
using UnityEngine;

public class TankBase : Enemy {
  [SerializeField]
  protected GameObject _gun;
  [SerializeField]
  protected Transform gunPos;
  [SerializeField]
  protected EnemyGun _enemyGun;
  protected Animator _gunAnimator;
  protected float _timeCountShot;
  protected float _timeShotDelay = 0.5f;
  protected float _timeResetShot = 2f;
  protected int _numberBullet = 3;
  protected int _numberBulletCount;
  protected void Init() {
    State = EnemyState.Close;
    _gunAnimator = _gun.GetComponent<Animator>(); 
    _gun.SetActive(false);
    _enemyGun.GunStateChange = ShotState;

    if (!_bulletClone) {
      _bulletClone = Resources.Load<GameObject>("Prefabs/Bullets/EnemyBullet");
    }
  }
  protected void FollowHero( bool half = false) {
    if (_hero.State == HeroState.Dying || _hero.State == HeroState.Reborn ) {
      return;
    }
    float speed = 90;
    Vector3 direction = _hero.transform.position - transform.position;
    // Adding 180 degrees points the gun's rest axis, negative x, at the hero; a mirrored tank
    // takes the 180 back off.
    float targetAngle = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg + 180f;
    targetAngle = AroundAngle(targetAngle, 12);
    if (transform.localScale.x == -1) {
      targetAngle -= 180f;
    }

    if (half) {
      // A positive product means the hero is behind the gun's rest direction, and half mode then
      // turns the gun back to 0.
      if ((_hero.transform.position.x - transform.position.x) * transform.localScale.x > 0) {
        targetAngle = 0;
      }
    }
    
    float maxDegreesDelta = speed * Time.deltaTime;

    _gun.transform.rotation = Quaternion.RotateTowards (_gun.transform.rotation, Quaternion.Euler( 0, 0, targetAngle), maxDegreesDelta);

  }

  protected void CheckShot() {
    _timeCountShot += Time.deltaTime;
    // With the default values, this fires three shots 0.5 s apart, at 0.5, 1.0 and 1.5 s. It then
    // waits until the timer passes 2 s to reset, so the next burst comes 2.5 s after the last
    // shot.
    if( _timeCountShot > _timeShotDelay && _numberBulletCount < _numberBullet ) {
      _timeCountShot = 0;
      _numberBulletCount ++;
      Shot();
     
    }
    else if (_timeCountShot > _timeResetShot) {
      _numberBulletCount = 0;
      _timeCountShot = 0;
    }
  }
  private void Shot() {
    _gunAnimator.SetTrigger("shot");
  }

  protected virtual void ShotState(EnemyGun.GunState state) {
    if (state == EnemyGun.GunState.Shotting) {
      BeginBullet();
    }
    if (state == EnemyGun.GunState.EndShot) {

    }
  }

  private void BeginBullet() {
    GameObject bullet = Instantiate(_bulletClone);
    Vector3 gunPosition = gunPos.position;
    gunPosition.z = Config.BULLET_Z_ORDER;
    bullet.transform.position = gunPosition;
    bullet.transform.localScale = new Vector3(1f, 1f, 1f);
    float angle = _gun.transform.localEulerAngles.z;
    // The base velocity points along negative x and is rotated by the gun angle, so 90 degrees
    // sends the bullet straight down; mirrored tanks flip x.
    Vector2 speed = new Vector2(-Config.ENEMY_BULLET_SPEED, 0f);
    speed = Common.RotateDegrees(speed, angle);
    if ( transform.localScale.x == -1) {
      speed.x = -speed.x;
    }
    EnemyBullet enemyBullet = bullet.GetComponent<EnemyBullet>();
    bullet.transform.localRotation = Quaternion.Euler(new Vector3(1f, 1f, angle+180f));
    enemyBullet.StartFly(speed);
  }
  protected void CheckOpen() {
    if (State == EnemyState.Close) {
      Vector3 position = transform.position;
      float rate = 0.8f;
      // The 0.8 rate wakes the tank only once it is nearer the view than the 1.3 default used
      // elsewhere.
      if (State != EnemyState.Opening && !Common.OutScreen(position, rate)) {
        _isActive = true;
        BeginOpen();
      }
    }
  }

  protected virtual void BeginOpen() {

  }

}
