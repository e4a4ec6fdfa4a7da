/*
 * A singleton that checks input every frame. The E key activates SmartUseController. Presses of
 * the "Screen Touch" control are timed, and on release it raises OnClicked for a short press or
 * OnLongClick for a longer one, passing the recorded position.
 */
using System;
using UnityEngine;
using GALMEZA.Portable.Singletons;

public class UserControl : AutoSingletonMonoBehaviour<UserControl>
{
    [SerializeField]
    private Vector3 _touchPossition = Vector3.zero;
    /// <summary>
    /// touchTime 0 together with a zero position means no press is in progress.
    /// </summary>
    private float touchTime;

    public static event Action<Vector3> OnClicked;
    public static event Action<Vector3> OnLongClick;

    public const float touchTimeDelta = 0.17f;
    public const string ScreenTouchButtonName = "Screen Touch";

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.E))
        {
            SmartUseController.Instance.IsActive = true;
        }

        if (CnControls.CnInputManager.GetButton(ScreenTouchButtonName))
        {
            if (touchTime == 0)
            {
                touchTime = Time.time;
            }
            _touchPossition = CnControls.CnInputManager.GetButtonPossition(ScreenTouchButtonName);
        }
        else if (_touchPossition == Vector3.zero)
        {
            touchTime = 0;
        }
        if (_touchPossition != Vector3.zero && CnControls.CnInputManager.GetButtonUp(ScreenTouchButtonName))
        {
            // Example: a press starting at 10.00 and released at 10.15 with a 0.016 s frame gives
            // 10.00 + 0.17 + 0.016 = 10.186, which is later than 10.15, so it is a click. Released
            // at 10.30, it is a long click.
            if (touchTime + touchTimeDelta + Time.deltaTime > Time.time)
            {
                OnClicked?.Invoke(_touchPossition);
            }
            else
            {
                OnLongClick?.Invoke(_touchPossition);
            }
            // Both markers are reset so the next press starts its own timing.
            _touchPossition = Vector3.zero;
            touchTime = 0;
        }
    }
}
