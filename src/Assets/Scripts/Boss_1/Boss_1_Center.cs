/*
 * Runs the first boss's core. Each frame until active, it checks whether the boss is within about
 * a screen width ahead of the camera. On activation it sets the camera's MinOffsetX and lets both
 * guns fire after two seconds. On death it marks the game finished, stops the animator and
 * schedules 30 explosions, and the last of them switches the boss to its destroyed look.
 */
using UnityEngine;
using System.Collections;

public class Boss_1_Center : Enemy
{
    [SerializeField]
    private GameObject _mainBreakOverlay;
    [SerializeField]
    private GameObject _bossBarrier;
    [SerializeField]
    private SpriteRenderer _base;
    [SerializeField]
    private Boss_1_Gun _topGun;
    [SerializeField]
    private Boss_1_Gun _bottomGun;
    [SerializeField]
    private GameObject _overlayRight;
    [SerializeField]
    private Sprite _baseDie;
    void Start()
    {

    }

    void Update()
    {
        if (!_isActive)
        {
            CheckActive();
        }
    }

    protected override void Death()
    {
        // Adds this boss's score first, then does the boss-specific teardown.
        base.Death();
        var pos = _overlayRight.transform.localPosition;
        pos.z = -1f;
        _overlayRight.transform.localPosition = pos;
       
        GamePlayControl.GameState = GameState.Finish;
        GetComponent<Animator>().enabled = false;
        float deltaDelay = 0.1f;
        int countExplosive = 30;
        for (int i = 0; i < countExplosive; i++)
        {
            // Explosion i fires after i*0.1 s. All but the last use Unity's int Random.Range(2,4),
            // whose upper bound is exclusive, so their scale is 2 or 3. The last one (i=29, at 2.9
            // s) gets 5, which AddExplosive treats as the final blast.
            StartCoroutine(AddExplosive(i * deltaDelay, i < countExplosive - 1 ? Random.Range(2,4) : 5));
        }
    }


    IEnumerator AddExplosive(float delay, float scale)
    {
        yield return new WaitForSeconds(delay);
        Vector3 position = Vector3.zero;
        position.z = -1;

        // Smaller blasts are scattered over a fixed local rectangle. Only the scale-5 blast stays
        // at the origin and swaps in the destroyed sprites.
        if (scale<5)
        {
            position.x = Random.Range(-2.83f, -0.72f);
            position.y = Random.Range(-3.26f, 3.02f);
        }
        else
        {
            _base.sprite = _baseDie;
            _mainBreakOverlay.SetActive(true);
            GetComponent<SpriteRenderer>().enabled = false;
            _bossBarrier.SetActive(false);
            // State Death makes IsDeath true, so Enemy.CheckDeath returns early from then on.
            State = EnemyState.Death;
        }

        GamePlayControl.AddExplosive(transform, position, scale);
    }

    protected override void CheckActive()
    {
        if (_isActive)
        {
            return;
        }
        var pos = this.transform.position;
        // The 5-unit offset activates the boss 5 units further right than the base Enemy check
        // does.
        if (pos.x - 5 < Camera.main.transform.position.x+ 1 * Common.ScreenSize.x)
        {
            _isActive = true;
            MainCamera camera = Camera.main.GetComponent<MainCamera>();
            camera.MinOffsetX = 107.7f;

            StartCoroutine(AllowGun(2));
        }
    }

    IEnumerator AllowGun(float delay)
    {
        yield return new WaitForSeconds(delay);
        _topGun.AllowGun = true;
        _bottomGun.AllowGun = true;
    }

}
