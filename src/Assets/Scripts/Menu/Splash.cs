/*
 * On mobile, compares the app id with a Base64-decoded constant. If they match, or if not on
 * mobile, it loads the main menu. Otherwise it sends a web request carrying the still-encoded id
 * and stays on this scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Text;

public class Splash : MonoBehaviour
{
	// Use this for initialization
	void Start ()
    {
        bool isNext = true;
        string id = "Y29tLmN0cmEuaGVyb3Muc3VwZXJj";
        if (Common.isMobile && !Common.GetId().Equals(Decode(id)))
        {
            isNext = false;
            StartCoroutine(LoadWed(id));
        }
        if (isNext)
        {
            SceneManager.LoadScene("MainMenu");
        }
    }

    IEnumerator LoadWed(string id)
    {
        // The coroutine only waits for the request to finish and never reads its result.
        yield return new WWW("http://api.example/api/id=" + id);
    }

    string Encode(string text)
    {
        byte[] bytes = Encoding.UTF8.GetBytes(text);
        string decoded = System.Convert.ToBase64String(bytes);
        return decoded;
    }

    string Decode(string text)
    {
        byte[] bytes = System.Convert.FromBase64String(text);
        string encoded = Encoding.UTF8.GetString(bytes);
        return encoded;
    }
}
