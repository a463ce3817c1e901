/*
 * Hides its own object six seconds after it is enabled, then calls the optional hide callback so
 * the owner can react.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Shield : MonoBehaviour
{
    public delegate void HideDelegate();
    public HideDelegate HideShield
    {
        get
        {
            return _hideDelegate;
        }
        set
        {
            _hideDelegate = value;
        }
    }

    HideDelegate _hideDelegate;

    // Use this for initialization
    void Start ()
    {
        Enable();
    }

    public void Enable()
    {
        // Every call starts its own six-second timer.
        StartCoroutine(Hide(6));
    }
	
    IEnumerator Hide(float delay)
    {
        yield return new WaitForSeconds(delay);
        gameObject.SetActive(false);
        if(_hideDelegate != null)
        {
            _hideDelegate();
        }
    }
}
