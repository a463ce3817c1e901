/*
 * Waits two seconds, tells the HUD to start the game, then hides its own object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class StartAnim : MonoBehaviour
{
	// Use this for initialization
	void Start ()
    {
        StartCoroutine(StartGame(2));
    }

    IEnumerator StartGame(float delay)
    {
        yield return new WaitForSeconds(delay);
        GameHUD.Instance.StartGame();
        this.gameObject.SetActive(false);
    }
}
