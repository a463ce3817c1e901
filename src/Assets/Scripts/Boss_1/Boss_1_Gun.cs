/*
 * Drives one boss cannon. Once AllowGun is switched on, Update counts time while the attached
 * EnemyGun reports Idle, and it fires the "shot" animator trigger each time a second passes.
 * EnemyGun reports its state changes back through ShotState, and on Shotting a bullet is spawned
 * at _gunPos. On death the cannon plays a staggered chain of explosions that ends with the "die"
 * animation.
 */
using UnityEngine;
using System.Collections;

public class Boss_1_Gun : Enemy
{

    private Animator _animator;


    [SerializeField]
    private bool _isTop;
    private EnemyGun _enemyGun;
    [SerializeField]
    private Transform _gunPos;


    private float _timeCountTop;
    private bool _allowGun;


    private float _timeDeltaShot = 1f;
    #region MonoBehaviours

    void Start()
    {
        _animator = GetComponent<Animator>();
        _enemyGun = GetComponent<EnemyGun>();
        _enemyGun.GunStateChange = ShotState;
        if (_isTop)
        {
            // The top cannon starts half way through the interval. With the 1 s interval it fires
            // after 0.5 s of idle time, half a second ahead of a cannon whose count starts at 0.
            _timeCountTop = _timeDeltaShot / 2f;
        }
        if (!_bulletClone)
        {
            _bulletClone = Resources.Load<GameObject>("Prefabs/Bullets/EnemyBullet");
        }
    }

    void Update()
    {
        if (CheckDeath())
        {
            return;
        }
        if (!_allowGun)
        {
            return;
        }

        if (_enemyGun.State == EnemyGun.GunState.Idle)
        {
            _timeCountTop += Time.deltaTime;
            if (_timeCountTop > _timeDeltaShot)
            {
                _timeCountTop = 0;
                _animator.SetTrigger("shot");
            }
        }
    }
    protected virtual void ShotState(EnemyGun.GunState state)
    {
        if (state == EnemyGun.GunState.Shotting)
        {
            TopBeginBullet();

        }
    }

    void TopBeginBullet()
    {
        GameObject bullet = Instantiate<GameObject>(_bulletClone);
        Vector3 pos = _gunPos.position;
        pos.z = Config.BULLET_Z_ORDER;
        bullet.transform.position = pos;
        // The x speed falls between -15 and -1 and y is fixed at 1, so each bullet heads left and
        // slightly up.
        Vector2 speed = new Vector2(UnityEngine.Random.Range(-1f, -15f), 1f);
        Boss_1_Bullet enemyBullet = bullet.GetComponent<Boss_1_Bullet>();
        enemyBullet.StartFly(speed);
    }

    protected override void Death()
    {
        float deltaDelay = 0.1f;
        int countExplosive = 5;
        State = EnemyState.Death;
        for (int i = 0; i < countExplosive; i++)
        {
            // Delays are 0, 0.1, 0.2, 0.3 and 0.4 s. The first four bursts use scale 1 and the
            // last uses scale 3.
            StartCoroutine(AddExplosive(i * deltaDelay, i < countExplosive - 1 ? 1 : 3));
        }
    }

    IEnumerator AddExplosive(float delay, float scale)
    {
        yield return new WaitForSeconds(delay);
        Vector3 position = Vector3.zero;
        position.z = -1;

        // Small bursts land at a random offset within 0.6 of the centre. The scale 3 burst stays
        // centred and triggers the death animation.
        if (scale < 3)
        {
            position.x = Random.Range(-0.6f, 0.6f);
            position.y = Random.Range(-0.6f, 0.6f);
        }
        else
        {
            _animator.SetTrigger("die");
        }

        GamePlayControl.AddExplosive(transform, position, scale);
    }
    #endregion
    public bool AllowGun { get => _allowGun;
        set
        {
            _allowGun = value;
            if (value)
            {
                _isActive = true;
            }
        }
    }
}
