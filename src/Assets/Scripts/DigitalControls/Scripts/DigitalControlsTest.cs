/*
 * Declares a serializable delegate type that takes one int argument.
 */
using UnityEngine;
using UnityEngine.UI;

namespace DigitalControls
{
    [System.Serializable]
    public delegate void DigitalControlsTest(int x);

}
