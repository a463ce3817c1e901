// The start: does what Unity's player would do. Loads Splash, presses Play on the menu, then plays the
// level with the keyboard (right held, a jump now and then) and prints what happens each second.
using UnityEngine;
using UnityEngine.SceneManagement;

Scenes.Register();
SceneManager.LoadScene("Splash");
Host.Run(1);
System.Console.WriteLine("scene " + SceneManager.GetActiveScene().name);
Object.FindObjectOfType<MainMenu>().ButtonClicked("play");
Host.Step();
Host.SetAxis("Horizontal", 1);
string end = null;
for (int second = 1; second <= 150 && end == null; second++)
{
    Host.SetButton("Jump", second % 3 == 0);
    Host.Run(1);
    Hero hero = Hero.Instance;
    System.Console.WriteLine($"{second,3}s scene {SceneManager.GetActiveScene().name} hero {hero.transform.position} {hero.State}" +
        $" lives {GameHUD.Instance.HeroHeath} score {GameHUD.Instance.Score} weapon {hero.BulletType} game {GamePlayControl.GameState}");
    if (GameObject.Find("GameClearBanner"))
    {
        end = "game clear, high score " + Common.HighScore;
    }
    else if (GameObject.Find("GameOverBanner"))
    {
        end = "game over";
    }
}
System.Console.WriteLine("ended: " + (end ?? "time up"));
