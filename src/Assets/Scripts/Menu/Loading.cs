/*
 * Animates a loading label, adding one trailing dot every 0.2 seconds up to three, then going back
 * to none.
 */
using UnityEngine;
using UnityEngine.UI;

public class Loading : MonoBehaviour
{
    [SerializeField]
    Text _textLoading;
    float _timeCount;
    float _timeChange = 0.2f;

    // Use this for initialization
    void Start ()
    {
		
	}
	
	// Update is called once per frame
	void Update ()
    {
        _timeCount += Time.deltaTime;
        if(_timeCount > _timeChange)
        {
            ChangeStage();
            // The timer resets to zero and drops any extra time, so each step takes slightly
            // longer than 0.2 seconds.
            _timeCount = 0;
        }
	}

    void ChangeStage()
    {
        string text = _textLoading.text;
        // Checks go longest first because any text with three dots also contains one or two. For
        // example, "Loading.." becomes "Loading...".
        if(text.Contains("..."))
        {
            text = "Loading";
        }
        else if(text.Contains(".."))
        {
            text = "Loading...";
        }
        else if(text.Contains("."))
        {
            text = "Loading..";
        }
        else
        {
            text = "Loading.";
        }
        _textLoading.text = text;
    }
}
