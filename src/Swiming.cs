/*
 * The character's swimming module: Enabled while the character swims, the water surface
 * (WaterLevel) and how far above it the camera may be for the character to swim (swimOffset).
 * OnUnderwaterChange tells whether the player's camera has gone under the surface or come back up.
 */
using System;
using UnityEngine;

[Serializable]
public class Swiming
{
    public static event Action<bool> OnUnderwaterChange;

    public bool Enabled;
    public Vector3 WaterLevel;
    public float swimOffset = 0.3f;

    private bool _isUnderwater;

    public void UpdateUnderwater(float cameraHeight)
    {
        var isUnderwater = cameraHeight < WaterLevel.y;
        if (isUnderwater == _isUnderwater)
        {
            return;
        }

        _isUnderwater = isUnderwater;
        if (OnUnderwaterChange != null)
        {
            OnUnderwaterChange(isUnderwater);
        }
    }
}
