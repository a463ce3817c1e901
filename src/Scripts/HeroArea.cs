/*
 * Pins this object to one edge of the camera view in local space, centred on the other axis. It is
 * placed once at start and, in the editor, every frame, including edit mode. None and BottomDie
 * are left where they are.
 */
using UnityEngine;

[ExecuteInEditMode]
public class HeroArea : MonoBehaviour {
  [SerializeField]
  private AreaType _type = AreaType.None;

  private enum AreaType {
    None, Top, Bottom, Left, Right, BottomDie
  };

  void Start() {
    UpdatePosition();
  }

  void Update() {
    if (Application.isEditor) {
      UpdatePosition();
    }
  }

  private void UpdatePosition() {
    Vector2 screenSize = Common.ScreenSize;
    Vector2 pos  = new Vector2(0, 0);
    if (_type == AreaType.Right) {
      pos.x = screenSize.x;
      this.transform.localPosition = pos;
    }
    if (_type == AreaType.Left) {
      pos.x = -screenSize.x;
      this.transform.localPosition = pos;
    }
    if (_type == AreaType.Top) {
      pos.y = screenSize.y;
      this.transform.localPosition = pos;
    }
    if (_type == AreaType.Bottom) {
      pos.y = -screenSize.y;
      this.transform.localPosition = pos;
    }
  }
}
