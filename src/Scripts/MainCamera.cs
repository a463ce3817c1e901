/*
 * Scrolls the camera horizontally after the player at up to 2.5 units per second, within a clamped
 * range, and passes each frame's x movement to the parallax layers.
 */
using UnityEngine;

public class MainCamera : MonoBehaviour {
  [SerializeField]
  private float maxOffsetX = 1000f;
  [SerializeField]
  private float minOffsetX;

  private Transform _heroTransform;
  private Collision2D collisionConnect;
  [SerializeField]
  private ParallaxChild[] _parallaxs;
  private float _oldPosX;

  // Use this for initialization
  void Start() {
    _heroTransform = GameObject.FindWithTag("Player").transform;
    _oldPosX = transform.position.x;
  }

  // Update is called once per frame
  void Update() {
    Vector3 oldPosition = this.transform.position;
    Vector3 targetPoint = oldPosition;
    float maxDeltaDistance = 2.5f * Time.deltaTime;
    targetPoint.x = _heroTransform.position.x;
    targetPoint.x = Mathf.Max(minOffsetX, Mathf.Min(targetPoint.x, maxOffsetX));
    Vector3 newPosition = Vector3.MoveTowards(oldPosition, targetPoint, maxDeltaDistance);
    transform.position = newPosition;
    // The lower bound ratchets up to the clamped target, so the camera never scrolls back. With
    // the hero at 4 the bound becomes 4, and a later hero x of 2 still targets 4.
    minOffsetX = Mathf.Max(minOffsetX, targetPoint.x);

    float deltaX = transform.position.x - _oldPosX;
    foreach (ParallaxChild pr in _parallaxs) {
      pr.Move(deltaX);
    }
    _oldPosX = transform.position.x;
  }
  public float MinOffsetX {
    get { return minOffsetX; }
    set { minOffsetX = value; }
  }

}
