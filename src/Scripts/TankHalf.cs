/*
 * Runs a tank enemy whose Animator plays its opening; BeginGunOpen shows the gun and marks it
 * Readly after 0.5 s. On death it spawns five explosions 0.1 s apart, the last at its centre at
 * scale 3.
 */
using UnityEngine;
using System.Collections;

public class TankHalf : TankBase {

  void Start() {
    Init();
  }
  void Update() {
    CheckOpen();

    // Aims and shoots only when ready and the gun is idle, so shots don't overlap.
    if (State == EnemyState.Readly && _enemyGun.State == EnemyGun.GunState.Idle ) {
      FollowHero( true);
      CheckShot();
    }
  }
  protected override void BeginOpen() {
    State = EnemyState.Opening;
    GetComponent<Animator>().SetInteger("state", 1);
  }

  private void BeginGunOpen() {
    _gun.SetActive(true);
    StartCoroutine(GunOpened(0.5f));
  }

  private IEnumerator GunOpened(float delay) {
    yield return new WaitForSeconds(delay);
    State = EnemyState.Readly;
  }

  protected override void Death() {
    base.Death();
    float delay = 0.1f;
    int number = 5;
    State = EnemyState.Death;
    for (int i = 0; i < number; i++ ) {
      StartCoroutine(AddExplosive(i * delay, i < number - 1 ? 1 : 3));
    }
  }

  private IEnumerator AddExplosive(float delay, float scale) {
    yield return new WaitForSeconds(delay);
    Vector3 position = new Vector3();
    if (scale < 3 ) {
      position.x = Random.Range(-0.6f, 0.6f);
      position.y = Random.Range(-0.6f, 0.6f);
    }
    else {
      // Only the last blast, at 0.4 s, removes the tank, 0.65 s after death.
      Destroy(this.gameObject, 0.25f);
    }
    position.z = -1f;
    GamePlayControl.AddExplosive(this.transform, position, scale);
  }
}
