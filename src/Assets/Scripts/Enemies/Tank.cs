/*
 * Drives a tank that opens its doors, raises its gun and then, while ready and the gun is idle,
 * follows the hero and shoots. On death it disables its collider, marks itself dead and plays five
 * explosions 0.1 s apart. The last, larger explosion hides the gun and loads the destroyed-tank
 * sprite.
 */
using UnityEngine;
using System.Collections;
public class Tank : TankBase
{

    [SerializeField]
    private GameObject leftDoor;
    [SerializeField]
    private GameObject rightDoor;
    #region MonoBehaviours


    void Start()
    {
        Init();
        _timeShotDelay = 0.2f;
        _timeResetShot = 1f;
        _numberBullet = 1;
    }

    void Update()
    {
        if (CheckDeath())
        {
            return;
        }

        CheckOpen();
        // Aiming and firing wait until the opening sequence has set Readly and the gun has gone
        // back to idle.
        if (State == EnemyState.Readly && _enemyGun.State == EnemyGun.GunState.Idle)
        {
            FollowHero(false);

            CheckShot();
        }

    }

    #endregion 

    protected override void BeginOpen()
    {
        State = EnemyState.Opening;
        rightDoor.GetComponent<Animator>().SetInteger("state", 1);
        leftDoor.GetComponent<Animator>().SetInteger("state", 1);
        // The 0.8 s delay lets the doors animate before the gun appears. State stays Opening for
        // another 0.6 s in GunOpen, which blocks Update's aiming.
        StartCoroutine(GunOpen(0.8f));
    }

    IEnumerator GunOpen(float delay )
    {
        yield return new WaitForSeconds(delay);
        _gun.SetActive(true);
        _gunAnimator.SetInteger("state", 1);
        yield return new WaitForSeconds(0.6f);
        State = EnemyState.Readly;
    }


    protected override void Death()
    {
        base.Death();
        GetComponent<BoxCollider2D>().enabled = false;
        float deltaDelay = 0.1f;
        int countExplosive = 5;
        // Setting Death at once makes CheckDeath return true from the next frame, so the tank
        // stops acting while the explosions play.
        State = EnemyState.Death;
        for (int i = 0; i < countExplosive; i++)
        {
            // Explosions 0 to 3 use scale 1 at random offsets. The fifth, at 0.4 s, uses scale 3
            // and shows the wreck.
            StartCoroutine(AddExplosive(i * deltaDelay, i < countExplosive - 1 ? 1 : 3));
        }
    }

    IEnumerator AddExplosive(float delay, float scale)
    {
        yield return new WaitForSeconds(delay);
        Vector3 position = Vector3.zero;
        position.z = -1;

        if (scale < 3)
        {
            position.x = Random.Range(-0.6f, 0.6f);
            position.y = Random.Range(-0.6f, 0.6f);
        }
        else
        {
            _gun.SetActive(false);
            GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Images/Enemy/Tank_1/tank_destroy");
        }

        GamePlayControl.AddExplosive(transform, position, scale);
    }

}
