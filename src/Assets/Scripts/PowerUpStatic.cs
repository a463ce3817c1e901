/*
 * Lets a power-up open its door and then be collected by a hero bullet. Start plugs BeginOpen and
 * TriggerEnter into the base-class hooks, and Update calls CheckOpen every frame. Bullets that hit
 * before the state reaches Readly are ignored.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PowerUpStatic : PowerUpBase
{

    [SerializeField]
    private GameObject _door;
    [SerializeField]
    private GameObject _dot;
    // Use this for initialization
    void Start()
    {
        Init();

        _beginOpen = BeginOpen;
        _onTriggerEnter2D = TriggerEnter;
    }



    // Update is called once per frame
    void Update()
    {
        CheckOpen();
    }

    private void BeginOpen()
    {
        State = PowerUpBaseState.Opening;

        _door.GetComponent<Animator>().SetInteger("state", 1);
        // TriggerEnter ignores bullets until this coroutine sets Readly.
        StartCoroutine(Readly(0.7f));
    }

    private IEnumerator Readly(float delay)
    {
        yield return new WaitForSeconds(delay);
        State = PowerUpBaseState.Readly;
    }



    private void TriggerEnter(object obj)
    {
        Collider2D coll = (Collider2D)obj;
        if (State == PowerUpBaseState.Readly)
        {
            if (coll.tag == "HeroBullet")
            {
                // Setting Death first means later bullets fail the Readly check and are ignored.
                State = PowerUpBaseState.Death;

                GetComponent<Animator>().SetInteger("state", 1);
                _dot.SetActive(false);
                _door.SetActive(false);

                BeginPowerUp();
                coll.GetComponent<HeroBullet>().Remove(transform.position);
            }
        }
    }
}
