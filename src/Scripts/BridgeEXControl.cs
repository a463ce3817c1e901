/*
 * Turns this object's children into a chain that collapses from left to right. Start collects each
 * child's BridgeEX and sorts the list by world x. The first Player contact with the trigger then
 * starts every piece with a staggered delay.
 */
using UnityEngine;
using System.Collections.Generic;

public class BridgeEXControl : MonoBehaviour {

  private List<BridgeEX> listBridges;
  private bool _explosive;

  void Start() {
    listBridges = new List<BridgeEX>();
    foreach (Transform tf in transform) {
      listBridges.Add(tf.GetComponent<BridgeEX>());
    }
    listBridges.Sort( delegate(BridgeEX bridge1, BridgeEX bridge2) {
      Vector2 v1 = bridge1.transform.position;
      Vector2 v2 = bridge2.transform.position;
      return v1.x.CompareTo(v2.x);
    });
  }

  private void BeginEX() {
    for (int i = 0; i < listBridges.Count; i++) {
      // The delay grows by 0.35 s per piece in sorted order, so four pieces start at 0, 0.35, 0.7
      // and 1.05 s.
      float delay = i * 0.35f;
      listBridges[i].BeginEX(delay);
    }
  }

  void OnTriggerEnter2D(Collider2D coll) {
    if (coll.tag == "Player" && !_explosive) {
      _explosive = true;
      this.BeginEX();
      // Removing the trigger box stops further contacts, on top of the _explosive flag.
      BoxCollider2D box = this.GetComponent<BoxCollider2D>();
      if (box) {
        Destroy(box);
      }
    }
  }
}
