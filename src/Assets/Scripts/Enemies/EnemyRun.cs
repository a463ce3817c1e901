/*
 * Controls an enemy that runs, jumps and shoots ahead. Each frame Update caches the ground check
 * and removes the enemy once it is off screen. Unless a shot is in progress, it then advances a
 * randomized shot timer, reacts to an edge ahead and sets its run velocity from its facing. Facing
 * is read from localScale.x, with 1 meaning right. Shot sets animator state 2 and _isShoting,
 * which halts movement logic until ShotDone clears it; BeginBullet spawns the bullet in between.
 */
using UnityEngine;
using System.Collections;
public class EnemyRun : Enemy
{
    private Rigidbody2D _rigid2D;
    [SerializeField]
    private float speed = 2;
    [SerializeField]
    private float jumpPower1 = 4;
    [SerializeField]
    private float jumpPower2 = 8;
    private bool allowShot;
    [SerializeField]
    private Transform gunPos;

    [SerializeField]
    private Transform groundCheckPosition;
    [SerializeField]
    private Transform groundCheckNextTop;
    [SerializeField]
    private Transform groundCheckNextBottom;
    [SerializeField]
    private LayerMask groundLayerMask;
    [SerializeField]
    private LayerMask bridgeLayerMask;

    [SerializeField]
    private bool _isGround;

    private Animator _animator;
    private float _timeCountShot;
    private float _timeDeltaShot = 5;

    private bool _isShoting;

    #region MonoBehaviours

    void Start()
    {
        State = EnemyState.Readly;
        _rigid2D = GetComponent<Rigidbody2D>();
        _animator = GetComponent<Animator>();
        if (!_bulletClone)
        {
            _bulletClone = Resources.Load<GameObject>("Prefabs/Bullets/EnemyBullet");
        }
    }

    void Update()
    {
        CheckActive();
        if (CheckDeath())
        {
            return;
        }

        // Cached once per frame so Move, Shot and CheckNextState all see the same result.
        _isGround = IsGround;

        if (Common.OutScreen(transform.position, 1.3f))
        {
            Remove();
        }
        if (_isShoting)
        {
            return;
        }
        if (allowShot && _isActive)
        {
            _timeCountShot += Time.deltaTime;
            if (_timeCountShot > _timeDeltaShot)
            {
                Shot();
            }
        }


        CheckNextState();
        Move();

        // If the position has not changed for over 0.1 s, the enemy counts as stuck and jumps. The
        // jump does not reset the counter, so it is repeated every frame until the enemy moves.
        if (_oldPosition != transform.position)
        {
            _oldPosition = transform.position;
            _timeCountNotChange = 0;
        }
        else
        {
            _timeCountNotChange += Time.deltaTime;
            if (_timeCountNotChange > 0.1f && _oldPosition == transform.position)
            {
                Jump(jumpPower1);
            }
        }
    }

    private Vector3 _oldPosition;
    private float _timeCountNotChange;

    void Move()
    {
        if (_isGround && !_isShoting)
        {
            _animator.SetInteger("state", 0);

            // Any x scale other than exactly 1 counts as facing left.
            bool rotateRight = transform.localScale.x == 1;
            _rigid2D.velocity = new Vector2(rotateRight ? speed : -speed, _rigid2D.velocity.y);
        }else if (!_isGround)
        {
            _animator.SetInteger("state", 1);
        }
    }


    void Shot()
    {
        if (_isGround && !_isShoting)
        {
            _isShoting = true;
            _animator.SetInteger("state", 2);
            _timeCountShot = 0;
            RandomTimeShot();
        }
    }

    void BeginBullet()
    {
        GameObject bullet = Instantiate<GameObject>(_bulletClone);
        Vector3 pos = gunPos.position;
        pos.z = Config.BULLET_Z_ORDER;
        bullet.transform.position = pos;

        EnemyBullet enemyBullet = bullet.GetComponent<EnemyBullet>();
        if (enemyBullet)
        {
            float xSpeed = transform.localScale.x == 1 ? Config.ENEMY_BULLET_SPEED : -Config.ENEMY_BULLET_SPEED;
            enemyBullet.StartFly(new Vector2(xSpeed, 0));
        }
    }

    void ShotDone()
    {
        _isShoting = false;
        _animator.SetInteger("state", 0);
    }


    void CheckNextState()
    {
        // Runs when the enemy is grounded and the forward probe hits nothing. The roll in [1, 5)
        // decides the reaction: below 2 (about a quarter) it turns back, from 2 to 4 (half) it
        // makes a low jump, and otherwise it makes a high jump.
        if (_isGround && !IsNextNotGround)
        {
            float mode = Random.Range(1f, 5f);

            if (mode < 2)
            {
                Rotate();
                Move();
            }
            else if (mode < 4)
            {
                Jump(jumpPower1);
            }
            else
            {
                Jump(jumpPower2);
            }
        }
    }


    void Rotate()
    {
        if (!IsNextNotGround)
        {
            float xScale = transform.localScale.x;
            xScale = -xScale;
            transform.localScale = new Vector3(xScale, 1, 1);

            // Caps the shot timer so a shot comes at least 1.5 s after turning. With a 5 s
            // interval, a timer at 4.8 drops to 3.5.
            _timeCountShot = Mathf.Min(_timeCountShot, _timeDeltaShot - 1.5f);
        }
    }

    void Jump(float jumpPower)
    {
        bool rotateRight = transform.localScale.x == 1;

        Vector2 v = _rigid2D.velocity;
        v.y = jumpPower;
        v.x = rotateRight ? speed : -speed;
        _rigid2D.velocity = v;

        _animator.SetInteger("state", 1);
    }

    /// <summary>
    /// True when the line between the two forward probe points touches groundLayerMask while
    /// vertical velocity is exactly 0.
    /// </summary>
    bool IsNextNotGround
    {
        get
        {
            Vector2 top = groundCheckNextTop.position;
            Vector2 bottom = groundCheckNextBottom.position;
            if (Physics2D.Linecast(top, bottom, groundLayerMask))
            {
                if (_rigid2D.velocity.y == 0)
                {
                    return true;
                }
            }
            return false;
        }
    }

    /// <summary>
    /// Grounded means the line from the body to groundCheckPosition touches groundLayerMask and
    /// vertical speed is exactly zero.
    /// </summary>
    bool IsGround
    {
        get
        {
            Vector2 position = transform.position;
            Vector2 groundPosition = groundCheckPosition.position;
            if (Physics2D.Linecast(position, groundPosition, groundLayerMask))
            {
                if (_rigid2D.velocity.y == 0)
                {
                    return true;
                }
            }
            return false;
        }
    }

    void OnCollisionEnter2D(Collision2D coll)
    {
        if (coll.gameObject.tag == "Water")
        {
            Remove();
            GamePlayControl.AddSeaEnter(transform.position);
        }
    }

    void Remove()
    {
        Destroy(gameObject);
    }

    #endregion


    public bool AllowShot { get => allowShot;
        set
        {
            allowShot = value;
            if (allowShot)
            {
                RandomTimeShot();
            }
        }
    }

    void RandomTimeShot()
    {
        // The int overload excludes the upper bound, so the interval is 3, 4 or 5 seconds.
        _timeDeltaShot = Random.Range(3,6);
    }

    protected override void Death()
    {
        base.Death();
        State = EnemyState.Death;
        _animator.SetTrigger("die");
        // The enemy is knocked up and backwards: facing right (scale 1) gives velocity (-2, 6),
        // otherwise (2, 6). It is destroyed 0.3 s later.
        Vector2 speedJump = new Vector2(transform.localScale.x == 1 ? -2 : 2, 6);
        _rigid2D.velocity = speedJump;
        StartCoroutine(Remove(0.3f));
    }

    IEnumerator Remove(float delay)
    {
        yield return new WaitForSeconds(delay);
        Destroy(gameObject);
    }
}
