/*
 * Either choice sets Common.IsRated and closes the panel; only openRate calls Common.OpenRate.
 */
using UnityEngine;

public class RatePannel : MonoBehaviour {

  void Start() {

  }

  public void ButtonClicked(bool openRate) {
    if (openRate) {
      Common.OpenRate();
    }
    Common.IsRated = true;
    Destroy(this.gameObject);
  }
}
