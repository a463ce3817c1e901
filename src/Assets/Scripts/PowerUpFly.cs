/*
 * A flying carrier hidden until the camera has moved more than a screen width plus one unit past
 * its start, then flying along a sine wave; a hero bullet hitting it spawns the power-up and
 * destroys both, and passing the screen's right edge plus two units destroys it.
 */
using System.Collections.Generic;
using UnityEngine;

public class PowerUpFly : PowerUpBase
{
    Vector3 flyPosition;
    // Use this for initialization
    void Start()
    {
        Init();
        _beginOpen = BeginOpen;
        _onTriggerEnter2D = TriggerEnter;
        GetComponent<SpriteRenderer>().enabled = false;
        flyPosition = transform.position;
    }

    [SerializeField]
    private float MoveSpeed = 1.0f;
    [SerializeField]
    private float frequency = 20.0f;  // Speed of sine movement 
    [SerializeField]
    private float magnitude = 0.5f;   // Size of sine movement 


    // Update is called once per frame
    void Update()
    {
        CheckFlyOpen();

        if (_state == PowerUpBaseState.Readly)
        {
            Fly();
        }
    }

    private void Fly()
    {
        // flyPosition holds the straight path and the sine offset is added fresh each frame, so
        // the wobble never builds up; with frequency 20 and magnitude 0.5 it swings 0.5 units
        // either side about every 0.31 seconds.
        flyPosition += transform.right * Time.deltaTime * MoveSpeed;
        transform.position = flyPosition + transform.up * Mathf.Sin(Time.time * frequency) * magnitude;

        if (transform.position.x > Camera.main.transform.position.x + Common.ScreenSize.x + 2)
        {
            Destroy(gameObject);
        }
    }

    private void CheckFlyOpen()
    {
        if (_state == PowerUpBaseState.Close)
        {
            Vector3 pos = transform.position;

            if (State != PowerUpBaseState.Opening)
            {
                if (pos.x < Camera.main.transform.position.x - Common.ScreenSize.x - 1)
                {
                    _beginOpen();
                }
            }
        }
    }


    private void BeginOpen()
    {
        State = PowerUpBaseState.Readly;
        GetComponent<SpriteRenderer>().enabled = true;
    }

    private void TriggerEnter(object obj)
    {
        Collider2D coll = (Collider2D)obj;
        if (State == PowerUpBaseState.Readly)
        {
            if (coll.tag == "HeroBullet")
            {
                // Set first so further triggers before the deferred Destroy are ignored and only
                // one power-up spawns.
                State = PowerUpBaseState.Death;



                BeginPowerUp();
                coll.GetComponent<HeroBullet>().Remove(transform.position);
                Destroy(gameObject);
            }
        }
    }
}
