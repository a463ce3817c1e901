/*
 * Runs the in-game HUD: life icons, the pause, game-over and clear banners, score digits and the
 * current weapon icon. Start registers the static Instance that other objects use. Setting
 * HeroHeath rebuilds the icons or, below zero, opens game over. Button names route through
 * ButtonClicked. Pause and game over freeze Time.timeScale, and Resume, Replay and BackMain
 * restore it to 1.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GameHUD : MonoBehaviour {
  private static GameHUD _gameHUD;

  [SerializeField]
  private GameObject _lifeContain;
  [SerializeField]
  private Sprite _life;
  [SerializeField]
  private GameObject _pauseBanner;
  [SerializeField]
  private GameObject _gameOverBanner;
  [SerializeField]
  private GameObject _gameClear;
  [SerializeField]
  private GameObject _buttonContinueAds;
  [SerializeField]
  private GameObject _control;
  [SerializeField]
  private GameObject _totalScore;
  [SerializeField]
  private GameObject _highScore;
  [SerializeField]
  private GameObject _iconHighScore;
  [SerializeField]
  private GameObject _loading;
  [SerializeField]
  private Sprite[] _sprite;
  [SerializeField]
  private Image _imagePower;

  private bool _rewardVideo = false;

  private int _heroHeath = 5;
  private int _score = 0;

  void Start() {
    Common.Event("gameplay");
    _gameHUD = this;
    UpdateHeroHeath();
    _control.SetActive(false);
    Common.ChangeAudioVolume();
  }

  private void UpdateHeroHeath() {
    if (_lifeContain.transform.childCount == _heroHeath) {
      return;
    }
    while (_lifeContain.transform.childCount > _heroHeath ) {
      // DestroyImmediate is required here: Destroy is deferred to the end of the frame, so
      // childCount would not drop and this loop would never end.
      DestroyImmediate(_lifeContain.transform.GetChild(0).gameObject);
    }
    while (_lifeContain.transform.childCount < _heroHeath) {
      GameObject o = new GameObject();
      o.transform.parent = _lifeContain.transform;
      Image img = o.AddComponent<Image>();
      o.transform.localScale = new Vector3(1f, 1f, 1f);
      img.sprite = _life; 
    }
  }

  public int HeroHeath {
    get { return _heroHeath; }
    set {
      _heroHeath = value;
      // Zero is still a valid count and shows no icons; only a negative value ends the game.
      if (_heroHeath >= 0 ) {
        UpdateHeroHeath();
      }
      else {
        GameOver();
      }
    }
  }

  public static GameHUD Instance {
    get { return _gameHUD; }
    set { _gameHUD = value; }
  }

  public int Score {
    get { return _score; }
    set { _score = value; }
  }

  public void ButtonClicked(string name) {
    switch (name) {
      case "pause":
        Pause();
        break;
      case "replay":
        this.Replay();
        break;
      case "resume":
        this.Resume();
        break;
      case "main":
        this.BackMain();
        break;
      case "ads":
        this.ContinueAds();
        break;
      default:
        break;
    }
    SoundControl.PlayButton();
  }

  public void StartGame() {
    _control.SetActive(true);
    Hero.Instance.StartGame();
    GamePlayControl.GameState = GameState.Playing;
  }

  private void Pause() {
    Common.Event("pause");
    _pauseBanner.SetActive(true);
    Time.timeScale = 0;
  }

  private void Replay() {
    _loading.SetActive(true);
    Common.Event("replay");
    // timeScale is global and survives scene loads, so it must be reset after a pause or game-over
    // freeze.
    Time.timeScale = 1;
    SceneManager.LoadScene("GamePlay");
  }

  private void BackMain() {
    _loading.SetActive(true);
    Common.Event("backmain");
    SceneManager.LoadSceneAsync("MainMenu");
    Time.timeScale = 1;
  }

  private void Resume() {
    Common.Event("resume");
    Time.timeScale = 1;
    _pauseBanner.SetActive(false);
    _gameOverBanner.SetActive(false);
  }

  private void ContinueAds() {
    Common.Event("continue_ads");
    // Off mobile, the reward is granted at once through AndroidMSG; on mobile, only the event is
    // sent here.
    if (!Common.isMobile) {
      AndroidMSG("continue_ads");
    }
  }

  private void GameOver() {
    // The visible banner doubles as a guard, so repeated damage cannot run game over twice.
    if (_gameOverBanner.activeSelf ) {
      return;
    }
    Time.timeScale = 0;
    Common.Event("gameover");
    _gameOverBanner.SetActive(true);
    _buttonContinueAds.SetActive(Common.isRewardVideoLoaded);
    // Once a continue has been used in this scene, the button stays hidden even if a video is
    // loaded, so only one continue is offered.
    if (_rewardVideo) {
      _buttonContinueAds.SetActive( false);
    }
    SoundControl.PlayBackground("over", false);
  }

  public void GameClear() {
    if (_gameClear.activeSelf) {
      return;
    }
    Common.Event("gameclear");
    _gameClear.SetActive(true);
    SoundControl.PlayBackground("clear", false);
    // The test is strictly greater, so tying the saved best is not a new record. A score of 1200
    // over a best of 1000 saves 1200 and shows the icon, and both displays then read 1200.
    bool isHighScore = Score > Common.HighScore; 
    if ( isHighScore) {
      Common.HighScore = Score;
    }
    _iconHighScore.SetActive(isHighScore);
    UpdateScore(_totalScore, Score);
    UpdateScore(_highScore, Common.HighScore);
  }

  #region Android
  private void AndroidMSG(string text) {
    if (text == "continue_ads") {
      _rewardVideo = true;
      // Revival sets two lives, respawns the hero and unfreezes through Resume, which also hides
      // the game-over banner.
      this.HeroHeath = 2;
      Hero.Instance.HeroReborn();
      Resume();
    }
  }
  #endregion

  private void UpdateScore(GameObject parent, int score) {
    string value = string.Empty + score;
    _sprite = Resources.LoadAll<Sprite>("Images/Scene/text_score");
    // Digits are added from last to first, so 305 creates children for 5, 0, then 3, each using
    // the sprite at that digit's index in the loaded sheet.
    for (int i = 0; i < value.Length; i++) {
      char c = value[value.Length - i - 1];
      int num = c - '0';
      GameObject o = new GameObject();
      o.transform.parent = parent.transform;
      o.transform.localScale = new Vector3(1f, 1f, 1f);
      Image img = o.AddComponent<Image>();
      img.sprite = _sprite[num];
    }
  }

  public void UpdateBulletType(BulletType type ) {
    string name = string.Empty;
    switch (type) {
      case BulletType.M:
      name = "P_M_1";
      break;
      case BulletType.L:
      name = "P_L_1";
      break;
      case BulletType.F:
      name = "P_F_1";
      break;
      case BulletType.S:
      name = "P_S_1";
      break;
    };
    _imagePower.sprite = Resources.Load<Sprite>("Images/Power/" + name);
  }

}
