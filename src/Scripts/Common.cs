/*
 * Shared static helpers for gameplay math, screen bounds, saved settings and native platform
 * calls. Screen size, the in-screen tests and rotation are plain math over the main camera. Sound,
 * rating and high score persist through PlayerPrefs. Rating, analytics events, reward-video status
 * and the app id go to the Android activity through JNI or to iOS through imported native
 * functions, with fixed fallbacks on other platforms.
 */
using UnityEngine;
using System.Runtime.InteropServices;

public static class Common {
  private static string kAudioKey = "AudioOn";
  private static string kRateKey = "Rate";
  private static string kHighScoreKey = "HightScore";

  public static bool IsBoss;

  /// <summary>
  /// Rotates counter-clockwise with the standard 2D rotation matrix; for example, (1, 0) turned 90
  /// degrees gives (0, 1).
  /// </summary>
  public static Vector2 RotateDegrees(Vector2 v, float degrees) {
    float sin = Mathf.Sin(degrees * Mathf.Deg2Rad);
    float cos = Mathf.Cos(degrees * Mathf.Deg2Rad);

    float tx = v.x;
    float ty = v.y;
    v.x = (cos * tx) - (sin * ty);
    v.y = (sin * tx) + (cos * ty);
    return v;
  }

  /// <summary>
  /// Returns the half-extents of the orthographic view in world units. orthographicSize is half the
  /// height, and the half-width scales it by the aspect ratio, so 1920x1080 with size 5 gives about
  /// (8.89, 5).
  /// </summary>
  public static Vector2 ScreenSize {
    get {
      float height = Camera.main.orthographicSize;
      return new Vector2((Screen.width * height) / Screen.height, height);
    }
  }

  /// <summary>
  /// Stores 0 for on and 1 for off, so a missing key, which GetInt reads as 0, counts as sound on.
  /// </summary>
  public static bool IsSoundOn {
    set {
      PlayerPrefs.SetInt(kAudioKey, value ? 0 : 1);
    }
    get {
      return PlayerPrefs.GetInt(kAudioKey) == 0;
    }
  }

  public static bool IsRated {
    set {
      PlayerPrefs.SetInt(kRateKey, value ? 1 : 0);
    }
    get {
      return PlayerPrefs.GetInt(kRateKey) == 1;
    }
  }

  public static int HighScore {
    set {
      PlayerPrefs.SetInt(kHighScoreKey, value);
    }
    get {
      return PlayerPrefs.GetInt(kHighScoreKey);
    }
  }

  public static void ChangeAudioVolume() {
    if (IsSoundOn) {
      AudioListener.volume = 1.0f;
    }
    else {
      AudioListener.volume = 0f;
    }
  }

  /// <summary>
  /// Left-pads with zeros to at least six characters: 42 becomes 000042, and longer values stay as
  /// they are.
  /// </summary>
  public static string TextScore(int score) {
    string value = string.Empty + score;
    while (value.Length < 6) {
      value = "0" + value;
    }
    return value;
  }

  public static string TextScore() {
    return string.Empty;
  }

  /// <summary>
  /// Only the left, right and bottom edges are tested, and the bottom bound is measured from world
  /// y 0 rather than from the camera. With camera x 10, half-width 5 and rate 1.3, any x outside
  /// 3.5 to 16.5 counts as out.
  /// </summary>
  public static bool OutScreen(Vector2 position, float rate = 1.3f) {
    Vector3 cameraPosition = Camera.main.transform.position;
    if (position.x < cameraPosition.x - rate * ScreenSize.x ||
        position.x > cameraPosition.x + rate * ScreenSize.x ||
        position.y < -rate * ScreenSize.y) {
      return true;
    }
    return false;
  }

  public static bool InScreen(Vector2 position, float rate = 1.3f) {
    return !OutScreen(position, rate);
  }

  /// <summary>
  /// On Android this opens the store page for the app's package name, on iOS it only raises a Rate
  /// event, and other platforms do nothing.
  /// </summary>
  public static void OpenRate() {
    if (Application.platform == RuntimePlatform.Android) {
      using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) {
        using (AndroidJavaObject currentActivity = jc.GetStatic<AndroidJavaObject>("currentActivity")) {
          using (AndroidJavaObject context = currentActivity.Call<AndroidJavaObject>("getApplicationContext")) {
            string packageName = context.Call<string>("getPackageName");
            string url = "market://details?id=" + packageName;
            Application.OpenURL(url);
          }
        }
      }
    }
    if (Application.platform == RuntimePlatform.IPhonePlayer) {
      Common.Event("Rate");
    }
  }

  public static void AskRate() {
    if (Application.platform == RuntimePlatform.Android) {
      using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) {
        using (AndroidJavaObject currentActivity = jc.GetStatic<AndroidJavaObject>("currentActivity")) {
          currentActivity.Call("AskRate");
        }
      }
    }
    if (Application.platform == RuntimePlatform.IPhonePlayer) {
      Common.Event("AskRate");
    }
  }

  [DllImport("__Internal")]
  private static extern string IOSBundleId();

  [DllImport("__Internal")]
  private static extern void IOSEvent(string name);
  [DllImport("__Internal")]
  private static extern bool IOSRewardVideoLoaded();

  public static void Event(string name) {
    if (Application.platform == RuntimePlatform.Android) {
      using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) {
        using (AndroidJavaObject currentActivity = jc.GetStatic<AndroidJavaObject>("currentActivity")) {
          currentActivity.Call("Event", name);
        }
      }
    }
    else if (Application.platform == RuntimePlatform.IPhonePlayer) {
      IOSEvent(name);
    }
  }

  /// <summary>
  /// Platforms other than Android and iOS report true, so the game-over continue button is shown
  /// there.
  /// </summary>
  public static bool isRewardVideoLoaded {
    get {
      if (Application.platform == RuntimePlatform.Android) {
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) {
          using (AndroidJavaObject currentActivity = jc.GetStatic<AndroidJavaObject>("currentActivity")) {
            return currentActivity.Call<bool>("isRewardVideoLoaded");
          }
        }
      }
      else if (Application.platform == RuntimePlatform.IPhonePlayer) {
        return IOSRewardVideoLoaded();
      }
      return true;
    }
  }
  public static bool isMobile {
    get {
      return Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer;
    }
  }
  /// <summary>
  /// Returns the Android package name or the iOS bundle id, and an empty string on any other
  /// platform.
  /// </summary>
  public static string GetId() {
    if (Application.platform == RuntimePlatform.Android) {
      using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) {
        using (AndroidJavaObject currentActivity = jc.GetStatic<AndroidJavaObject>("currentActivity")) {
          using (AndroidJavaObject context = currentActivity.Call<AndroidJavaObject>("getApplicationContext")) {
            string packageName = context.Call<string>("getPackageName");
            return packageName;
          }
        }
      }
    }
    else if (Application.platform == RuntimePlatform.IPhonePlayer) {
      return IOSBundleId();
    }
    return string.Empty;
  }


}
