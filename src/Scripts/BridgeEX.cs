/*
 * Sets up a bridge piece's look in the editor and blows it up at runtime. While not playing,
 * Update picks scale, sprite and animation from the piece type. BeginEX queues coroutines:
 * staggered explosions, then the collider is switched off, then the destroyed sprite is shown or
 * the object is destroyed.
 */
using UnityEngine;
using System.Collections;

[ExecuteInEditMode]
public class BridgeEX : MonoBehaviour {
  [SerializeField]
  private BridgeType type;
  [SerializeField]
  private SpriteAnimationHelper spriteAnimation;
  [SerializeField]
  private Sprite spriteDestroy;
  [SerializeField]
  private Sprite[] sprites;
  public enum BridgeType {
    Left, Middle_1, Middle_2, Right
  }
  void Start() {

  }
  void Update() {
    // Edit mode only: each frame resets scale and disables the animation, then reapplies the
    // type's settings; Left mirrors the Right sprite on x.
    if (!Application.isPlaying) {
      transform.localScale = new Vector3(1f, 1f, 1f);
      SpriteRenderer sr = GetComponent<SpriteRenderer>();
      if (spriteAnimation != null) {
        spriteAnimation.enabled = false;
      }
      if (type == BridgeType.Middle_2) {
        if (spriteAnimation != null) {
          spriteAnimation.enabled = true;
        }
        sr.sprite = sprites[2];
      }

      if (type == BridgeType.Left) {
        transform.localScale = new Vector3(-1f, 1f, 1f);
        sr.sprite = sprites[0];
      }
      if (type == BridgeType.Right) {
        sr.sprite = sprites[0];
      }
      if (type == BridgeType.Middle_1) {
        sr.sprite = sprites[1];
      }
    }
  }

  public void BeginEX(float delay) {
    // Example: delay 1 gives blasts from 1.00 to 1.45 s, the last at scale 3, collider off at 1.5
    // s, removal at 1.6 s.
    float timeDelay = 0.05f;
    int explosiveNumber = 10;
    for (int i = 0; i < explosiveNumber; i++) {
      float add = i * timeDelay;
      float scale = i == explosiveNumber - 1 ? 3 : 1.5f;
      StartCoroutine(AddExplosive(delay + add, scale));
    }
    StartCoroutine(RemoveBox(delay + explosiveNumber * timeDelay));
    StartCoroutine(Remove(delay + explosiveNumber * timeDelay + 0.1f));
  }

  private IEnumerator AddExplosive(float delay, float scale) {
    yield return new WaitForSeconds(delay);
    Vector3 position = new Vector3();
    // Small blasts scatter over the piece; the final large one stays at its local origin.
    if (scale < 3) {
      position.x = Random.Range(-0.48f, 0.48f);
      position.y = Random.Range(-0.1f, 0.48f);
    }
    position.z = -0.1f;
    GamePlayControl.AddExplosive(this.transform, position, scale);
  }

  private IEnumerator RemoveBox(float delay) {
    yield return new WaitForSeconds(delay);
    // Without a destroyed sprite the collider goes off; otherwise the wreck keeps it.
    if (!spriteDestroy) {
      BoxCollider2D box = this.GetComponent<BoxCollider2D>();
      if (box) {
        box.enabled = false;
      }
    }
  }

  private IEnumerator Remove(float delay) {
    yield return new WaitForSeconds(delay);
    if (spriteDestroy) {
      GetComponent<SpriteRenderer>().sprite = spriteDestroy;
    }
    else {
      Destroy(this.gameObject);
    }
  }
}
