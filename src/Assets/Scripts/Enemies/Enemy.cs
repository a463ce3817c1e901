/*
 * Holds the shared enemy logic: hit counting against a maximum, score on death, activation once
 * the enemy is within a screen width ahead of the camera, and angle snapping to evenly spaced
 * directions. Subclasses call CheckDeath at the top of Update to skip work once the enemy is dead
 * or dying. The same call forces Death when the game reaches Finish.
 */
using UnityEngine;

public class Enemy : MonoBehaviour
{

    [SerializeField]
    protected GameObject _bulletClone;
    [SerializeField]
    private int _score;

    [SerializeField]
    private EnemyState _state = EnemyState.Readly;
    [SerializeField]
    private bool _damegeSound = true;

    private int _heath;
    [SerializeField]
    private int _maxHeath = 1;
    protected bool _isActive;

    void Start()
    {
        _bulletClone = Resources.Load<GameObject>("Prefabs/Bullets/EnemyBullet");
    }

    void Update()
    {

    }

    protected bool CheckDeath()
    {
        if (IsDeath || _state == EnemyState.Dying)
        {
            return true;
        }
        // When the level finishes, Death runs here and the method returns true, so callers skip
        // the rest of their frame.
        if (GamePlayControl.GameState == GameState.Finish)
        {
            Death();
            return true;
        }
        return false;
    }

    protected float AroundAngle(float angle, int number = 8)
    {
        // 360 / number is integer division; with the default 8 this gives 45.
        float deltaAngle = 360 / number;
        int indexAngle = IndexAngle(angle, number);
        return indexAngle * deltaAngle;
    }

    protected int IndexAngle(float angle, int number = 8)
    {
        float deltaAngle = 360 / number;
        for (int i = 1; i < number; i++)
        {
            // Each sector i spans deltaAngle centred on i*deltaAngle. For example, angle 100 with
            // 8 sectors matches i=2 (67.5..112.5), so AroundAngle returns 90. Angles near 0 or 360
            // and exact boundaries such as 22.5 match no sector and fall through to 0.
            if (angle > i * deltaAngle - deltaAngle/2 && angle < i * deltaAngle + deltaAngle /2)
            {
                return i;
            }
        }
        return 0;
    }

    protected Hero _hero
    {
        get
        {
            return Hero.Instance;
        }
    }

    protected bool IsActive
    {
        get
        {
            return !Common.OutScreen(transform.position, 1.1f);
        }
    }

    void OnTriggerEnter2D(Collider2D coll)
    {
    }

    public void Damage()
    {
        // Hits taken before activation are ignored.
        if (!_isActive)
        {
            return;
        }
        if (_damegeSound)
        {
            SoundControl.PlayEffect("damage");
        }
        // _heath counts hits taken, not health left. The enemy dies on hit number _maxHeath, so
        // the default of 1 dies on the first hit.
        _heath++;
        if (_heath >= _maxHeath)
        {
            State = EnemyState.Dying;
            Death();
        }
    }

    protected virtual void CheckActive()
    {
        if (_isActive)
        {
            return;
        }
        var pos = this.transform.position;
        if (pos.x < Camera.main.transform.position.x + 1 * Common.ScreenSize.x)
        {
            _isActive = true;
        }
    }

    protected virtual void Death()
    {
        GameHUD.Instance.Score += _score;
    }

    public bool IsDeath
    {
        get
        {
            return State == EnemyState.Death;
        }
    }

    public EnemyState State
    {
        get
        {
            return _state;
        }
        set
        {
            _state =  value;
        }
    }
}
