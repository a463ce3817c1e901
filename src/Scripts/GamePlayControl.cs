/*
 * Holds the scene's game state and spawns explosion and water-entry effects from prefabs set in
 * the inspector. Start stores the static instance, which every static member dereferences, so none
 * of them can be used before it runs.
 */
using UnityEngine;

public class GamePlayControl : MonoBehaviour {
  [SerializeField]
  private GameObject explosive;
  [SerializeField]
  private GameObject seaEnter;

  private GameState _state;
  private static GamePlayControl _instance;

  public static GamePlayControl Instance {
    get { return _instance; }
  }

  void Start() {
    _instance = this;
    SoundControl.PlayBackground("level_1", true);
  }

  /// <summary>
  /// Parenting happens before localPosition is set, so the position is relative to the parent;
  /// without a parent it acts as a world position.
  /// </summary>
  public static void AddExplosive(Transform parent, Vector3 localPosition, float scale = 1.0f) {
    GameObject go = GameObject.Instantiate(_instance.explosive);
    if (parent) {
      go.transform.parent = parent;
    }
    go.transform.localPosition = localPosition;
    go.transform.localScale = new Vector3(scale, scale, scale);
  }

  public static void AddExplosive(Vector3 position, float scale = 1.0f) {
    GameObject go = GameObject.Instantiate(_instance.explosive);
    go.transform.position = position;
    go.transform.localScale = new Vector3(scale, scale, scale);
  }

  public static void AddSeaEnter(Vector3 position, Transform parent = null) {
    GameObject go = GameObject.Instantiate(_instance.seaEnter);
    go.transform.position = position;
    if (parent) {
      go.transform.parent = parent;
    }
  }

  public static GameState GameState {
    get { return _instance._state; }
    set { _instance._state = value; }
  }
}
