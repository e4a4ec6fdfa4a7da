/*
 * Orbits a camera around a target from mouse input, keeping it at a fixed offset in the camera's
 * own rotated frame.
 */
using System;
using UnityEngine;

[Serializable]
public class ThirdPersonCamera
{
    [SerializeField]
    private Transform _camTrans;
    [SerializeField]
    private Transform _targetTrans;

    [SerializeField]
    private Vector3 _camOffset = new Vector3(0, 1, -4);
    [SerializeField]
    private float _camSens = 30; //Sens = sensitivity
    [SerializeField]
    [Range(-90, 90)]
    private float _minLimit = -10;
    [SerializeField]
    [Range(-90, 90)]
    private float _maxLimit = 80;

    /// <summary>
    /// Pitch is kept here rather than read back, since eulerAngles.x returns 0 to 360, so a pitch
    /// of -10 would read as 350 and clamp wrongly.
    /// </summary>
    private Vector3 _newRotation;

    public void RotateCamera(float mouseYInput, float mouseXInput, float deltaTime)
    {
        _newRotation.x -= mouseYInput * _camSens * deltaTime;
        _newRotation.x = Mathf.Clamp(_newRotation.x, _minLimit, _maxLimit);
        _newRotation.y = _camTrans.eulerAngles.y + mouseXInput * _camSens * deltaTime;

        _camTrans.eulerAngles = _newRotation;
        // With the default offset and no rotation, the camera sits 1 unit above and 4 behind the
        // target.
        _camTrans.position = _camTrans.rotation * _camOffset + _targetTrans.position;
    }
}
