/*
 * Snaps an input axis to its sign: any positive raw reading gives 1, any negative reading gives
 * -1, and zero or NaN gives 0.
 */
using UnityEngine;

namespace DigitalControls
{
    /// <summary>
    /// Digital axes: -1, 0 or 1
    /// </summary>
    public static class DigitalInput
    {
        public static float GetAxis(string axisName)
        {
            float value = Input.GetAxisRaw(axisName);
            if (value > 0)
            {
                return 1;
            }
            return value < 0 ? -1 : 0;
        }
    }
}
