/*
 * Plays the explosion sound on start and destroys its object after timeDelay seconds, or only
 * through Remove.
 */
using UnityEngine;

public class DestroyControl : MonoBehaviour {
  [SerializeField]
  private float timeDelay = -1;
  // Use this for initialization
  void Start() {
    SoundControl.PlayEffect("Explosive");
    // -1 means no timed removal.
    if (timeDelay != -1) {
      Destroy(this.gameObject, timeDelay);
    }
  }
  public void Remove() {
    Destroy(this.gameObject);
  }
}
