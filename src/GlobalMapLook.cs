/*
 * Moves the global map view. Pinching changes the height percentage, and only while no pinch is
 * active do the drag axes pan LookRoot within the clamp box. Height changes go to FollowTarget as
 * a backward offset and to listeners of the static OnHeightChange event, such as the map icons.
 */
using GALMEZA.Reusable;
using UnityEngine;
using System;
using CnControls;
using GALMEZA.Patterns;

public class GlobalMapLook : MonoBehaviour
{
    public Transform LookRoot;

    public FollowTarget FollowTarget;

    public string PinchAxis = "Map Pinch";
    public string Horizontal = "Map Screen Touch X";
    public string Vertical = "Map Screen Touch Y";

    public float Sens = 10f;
    public Vector3 ClampRoot = new Vector3(-200, 0, 0);
    public Vector3 ClampSize = new Vector3(3000, 10000, 2500);

    private Vector3 NeedPosition = new Vector3(200, 1400, 1900);
    public RangedFloatValue Hieght = new RangedFloatValue(200, 1200, 1200);

    public void SetFocus(Vector3 target)
    {
        // Only x and z change, and the stored height stays. The new focus is applied to LookRoot
        // on the next Update without a pinch.
        NeedPosition.x = target.x;
        NeedPosition.z = target.z;
    }

    public static event Action<float> OnHeightChange;

    public void SetHieght(float v)
    {
        // The requested value is compared before it is assigned, so the event fires only when it
        // differs from the stored percentage, and it carries the value as passed.
        if (Hieght.Percents != v)
        {
            if (OnHeightChange != null)
                OnHeightChange(v);
        }
        Hieght.Percents = v;
        FollowTarget.Offset = -Vector3.forward * Hieght.CurrentValue;
    }

    private void OnEnable()
    {
        // Syncing with LookRoot's current position keeps the view from jumping when the map is
        // enabled.
        NeedPosition = LookRoot.transform.position;
    }

    private void OnDisable()
    {
    }

    public void Update()
    {
        // Each frame, the pinch axis times deltaTime times 100 is added to the current percentage.
        SetHieght(Hieght.Percents + CnInputManager.GetAxis(PinchAxis) * Time.deltaTime * 100);
        if (CnInputManager.GetAxis(PinchAxis) == 0)
        {
            // Dragging moves the target opposite to the input, scaled by Sens, and the result is
            // clamped before it is applied.
            NeedPosition += - CnInputManager.GetAxis(Vertical) * Vector3.forward * Sens;
            NeedPosition += - CnInputManager.GetAxis(Horizontal) * Vector3.right * Sens;
            NeedPosition = Base.Clamp(NeedPosition, ClampRoot, ClampSize);
            LookRoot.transform.position= NeedPosition;
        }
    }
}
