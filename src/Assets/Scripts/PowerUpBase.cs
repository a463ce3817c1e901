/*
 * Base for power-up carriers: subclasses must assign _beginOpen and _onTriggerEnter2D, which are
 * called unchecked, and call Init so BeginPowerUp can spawn the PowerUp prefab carrying _type at
 * this object's position under the same parent.
 */
using UnityEngine;

public delegate void CallFunc();
public delegate void CallFuncO(object obj);

public class PowerUpBase : MonoBehaviour
{
    public enum PowerUpBaseState
    {
        Close,
        Opening,
        Readly,
        Death
    }

    [SerializeField]
    protected BulletType _type;
    protected PowerUpBaseState _state = PowerUpBaseState.Close;
    protected GameObject _powerUpClone;

    protected CallFunc _beginOpen;
    protected CallFuncO _onTriggerEnter2D;

    protected void Init()
    {
        // The prefab is loaded once per instance and reused on later calls.
        if (!_powerUpClone)
        {
            _powerUpClone = Resources.Load<GameObject>("Prefabs/PowerUps/PowerUp");
        }
    }

    protected void CheckOpen()
    {
        if (_state == PowerUpBaseState.Close)
        {
            Vector3 pos = transform.position;
            float rate = 0.8f;
            // Opening starts once Common.OutScreen, given rate 0.8, reports the position as not
            // outside the screen.
            if (State != PowerUpBaseState.Opening && !Common.OutScreen(pos, rate))
            {
                _beginOpen();
            }
        }
    }

    protected void BeginPowerUp()
    {
        GameObject obj = Instantiate(_powerUpClone);
        obj.transform.parent = transform.parent;
        PowerUp powerUp = obj.GetComponent<PowerUp>();
        powerUp.Type = _type;
        Vector3 pos = transform.position;
        // Offset 0.1 in z from this object so the two don't share a depth.
        pos.z -= 0.1f;
        powerUp.StartFly(pos);
    }

    public PowerUpBaseState State
    {
        get
        {
            return _state;
        }
        set
        {
            _state = value;
        }
    }
    void OnTriggerEnter2D(Collider2D coll)
    {
        _onTriggerEnter2D(coll);
    }
}
