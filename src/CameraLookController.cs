/*
 * Rotates this object every frame by input from two named axes, scaled by frame time and
 * sensitivity.
 */
using GALMEZA.Reusable;
using UnityEngine;


public class CameraLookController : MonoBehaviour
{
    public string InputXAxis = "Horizontal";
    public string InputYAxis = "Vertical";
    public RangedFloat _angleYLimit = new RangedFloat(-60f,60f);
    public float Sensitivity = 3f;

    void Update()
    {
        // Horizontal input becomes yaw; vertical input, negated, becomes pitch.
        var move = Vector3.up * CnControls.CnInputManager.GetAxis(InputXAxis) + Vector3.right * -CnControls.CnInputManager.GetAxis(InputYAxis);

        move *= Time.deltaTime * Sensitivity;
        transform.rotation = Quaternion.Euler(move + transform.rotation.eulerAngles);
    }
}
