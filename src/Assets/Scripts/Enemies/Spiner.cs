/*
 * Controls a turret that turns to face the hero and fires short bursts. FixedUpdate advances a
 * single timer that spaces the shots of a burst by _timeShotDelay and, after _timeResetShot,
 * starts the next burst. With allowHide set, the turret moves to positionHide after each full
 * burst and returns to positionShow once _timeResetShot has passed. The aim chosen in FollowHero
 * is stored in _index and reused by BeginBullet to pick the muzzle offset and bullet direction.
 */
using UnityEngine;
using System.Collections;
public class Spiner : Enemy
{
    private Animator _animator;

    [SerializeField]
    public bool allowHide;
    [SerializeField]
    public Vector3 positionHide;
    [SerializeField]
    public Vector3 positionShow;
    public bool onlyHorizontal;

    private int _index;
    private bool isDie;
    private bool _isShotting;
    private float _timeShotDelay = 0.15f;
    private float _timeCountShot;
    private int _numberBulletCount;

    private Vector2[] _gunPositions;
    private GameObject _gunPositionGO;
    #region View

    [SerializeField]
    public float _timeResetShot = 3;
    [SerializeField]
    public int _numberBullet = 3;
    #endregion
    #region MonoBehaviors

    void Start()
    {
        State = EnemyState.Readly;
        _animator = GetComponent<Animator>();
        if (allowHide)
        {
            State = EnemyState.Close;
            _animator.SetInteger("state",4);
            transform.position = positionHide;
        }
        if (!_bulletClone)
        {
            _bulletClone = Resources.Load<GameObject>("Prefabs/Bullets/EnemyBullet");
        }
        // Five local muzzle offsets, indexed by the animator state value 0 to 4 that StateIndex
        // returns.
        _gunPositions = new Vector2[5];
        _gunPositions[0] = new Vector2(0.046f, 0.815f);
        _gunPositions[1] = new Vector2(0.442f, 0.694f);
        _gunPositions[2] = new Vector2(0.705f, 0.18f);
        _gunPositions[3] = new Vector2(0.453f, -0.439f);
        _gunPositions[4] = new Vector2(0.0485f, -0.7571f);

        if (!_gunPositionGO)
        {
            _gunPositionGO = new GameObject();
            _gunPositionGO.transform.parent = transform;
            _gunPositionGO.name = "GunPos";
        }

    }

    void FixedUpdate()
    {
        CheckActive();

        if (CheckDeath())
        {
            return;
        }
        if (isDie)
        {
            return;
        }

        if (!IsActive)
        {
            return;
        }
        if (_isShotting)
        {
            return;
        }

        // Inside FixedUpdate, Time.deltaTime yields the fixed timestep. The timer also stays
        // paused while a shot animation runs, because of the early return above.
        _timeCountShot += Time.deltaTime;

        RotateFollowHero();

        // While hidden, no shots are fired. Once the timer passes _timeResetShot, the burst count
        // clears and the turret reappears at positionShow.
        if (IsHide)
        {
            if (_timeCountShot > _timeResetShot)
            {
                _numberBulletCount = 0;
                _timeCountShot = 0;
                transform.position = positionShow;
            }

            return;
        }

        FollowHero();

        // With the defaults, a burst is 3 shots at least 0.15 s of counted time apart. After 3 s
        // more, the count resets for the next burst.
        if (_timeCountShot >= _timeShotDelay && _numberBulletCount < _numberBullet)
        {
            _numberBulletCount++;
            _timeCountShot = 0;
            Shot();
        }

        if (_timeCountShot > _timeResetShot)
        {
            _numberBulletCount = 0;
            _timeCountShot = 0;
        }
    }

    #endregion
    #region Animations
    void RotateFollowHero()
    {
        float xScale = transform.position.x > _hero.transform.position.x ? -1 : 1;
        transform.localScale = new Vector3(xScale, 1, 1);
    }

    void FollowHero()
    {
        if (_hero.State == HeroState.Dying || _hero.State == HeroState.Reborn)
        {
            return;
        }
        State = EnemyState.Readly;
        if (!onlyHorizontal)
        {
            float angleFollow = AngleFollowHero();
            _index = IndexAngle(angleFollow);
            int stateAnimator = StateIndex(_index);
            int currentState = _animator.GetInteger("state");
            if (currentState != stateAnimator)
                _animator.SetInteger("state", stateAnimator);
        }
        else  // follow horizontal
        {
            _animator.SetInteger("state", 2);
        }
    }

    void Shot()
    {
        _isShotting = true;
        _animator.SetTrigger("shot");
    }

    #endregion
    #region Bullets 

    void BeginBullet()
    {
        Vector2 speed = new Vector2(Config.ENEMY_BULLET_SPEED, 0);
        float angle = 0;
        if (onlyHorizontal)
        {
            // In horizontal mode the bullet travels along the facing and leaves from the middle
            // muzzle offset.
            angle = transform.localScale.x > 0 ? 0 : 180;
            speed = Common.RotateDegrees(speed, angle);
            _gunPositionGO.transform.localPosition = _gunPositions[2];
        }
        else
        {
            int indexAnimator = StateIndex(_index);
            angle = _index * 45;
            _gunPositionGO.transform.localPosition = _gunPositions[indexAnimator];
            speed = Common.RotateDegrees(speed, angle);
            // Negating both components turns the vector by 180 degrees, cancelling the 180 added
            // in AngleFollowHero.
            speed.x = -speed.x;
            speed.y = -speed.y;
        }

        CloneBulletAndFly(_bulletClone,speed, angle);
    }
    void CloneBulletAndFly(GameObject bulletClone,Vector2 speed, float angle = 0)
    {
        GameObject bullet = Instantiate<GameObject>(bulletClone);
        Vector3 pos = _gunPositionGO.transform.position;
        pos.z = Config.BULLET_Z_ORDER;
        bullet.transform.position = pos;
        EnemyBullet enemyBullet = bullet.GetComponent<EnemyBullet>();
        if (enemyBullet)
        {
            // speed truc 8 huong
            enemyBullet.StartFly(speed);
        }
    }
    void ShotDone()
    {
        _isShotting = false;
        if (allowHide)
        {
            // Hiding happens only after the last bullet of a burst, switching the state to Close
            // and animator state 4.
            if (_numberBulletCount >= _numberBullet)
            {
                transform.position = positionHide;
                _animator.SetInteger("state", 4);
                State = EnemyState.Close;
            }
        }
    }

    #endregion
    #region QiPAO
    float AngleFollowHero()
    {
        Vector3 dir = _hero.transform.position - transform.position;
        // Atan2 gives the direction to the hero in (-180, 180], and adding 180 shifts it to (0,
        // 360]. For example, a hero directly right gives 180 and one directly above gives 270.
        float angle = Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg + 180;
        return angle;
    }

    /// <summary>
    /// Mirrored direction pairs (0 and 4, 1 and 3, 5 and 7) share one animator state, with the flip
    /// coming from localScale. Any unlisted index falls back to state 2.
    /// </summary>
    int StateIndex(int index)
    {
        if (index == 0 || index == 4)
        {
            return 2;
        }
        else if (index == 1 || index == 3)
        {
            return 3;
        }
        else if (index == 2)
        {
            return 4;
        }
        else if (index == 5 || index == 7)
        {
            return 1;
        }
        else if (index == 6)
        {
            return 0;
        }
        return 2;
    }
    #endregion 

    protected override void Death()
    {
        base.Death();
        State = EnemyState.Death;
        _animator.SetTrigger("die");
        Vector2 speedJump = new Vector2(transform.localScale.x == 1 ? -2 : 2, 6);
        Rigidbody2D rigidBody2D = GetComponent<Rigidbody2D>();
        rigidBody2D.velocity = speedJump;
        // A Dynamic body lets the knockback velocity and gravity move the dying turret until it is
        // destroyed 0.3 s later.
        rigidBody2D.bodyType = RigidbodyType2D.Dynamic;

        StartCoroutine(Remove(0.3f));
    }

    IEnumerator Remove(float delay)
    {
        yield return new WaitForSeconds(delay);
        Destroy(gameObject);
    }

    bool IsHide
    {
        get
        {
            // Hidden is decided by position alone: standing at positionHide counts as hidden
            // whatever the animator shows.
            return transform.position == positionHide;
        }
    }
}
