/*
 * Serializable first-person camera helper: when Enabled, UpdateCamera advances the origin
 * follower, then the main follower's position and rotation, then the look-at, in that fixed order;
 * GetRay casts through the view's center.
 */
using System;
using GALMEZA.Patterns;
using UnityEngine;

[Serializable]
public class FirstPersonCamera
{
    [SerializeField]
    private Camera _camera;
    public FollowTarget _follow;
    [SerializeField]
    private FollowTarget _originFollow;
    public LookAt _look;
    public bool Enabled = true;
    public Camera Camera
    {
        get
        {
            return _camera;
        }
    }

    public void UpdateCamera()
    {
        if(!Enabled)
        {
            return;
        }
        _originFollow.UpdatePosition();
        _follow.UpdatePosition();
        _follow.UpdateRotation();
        _look.UpdateLook();
        Debug.DrawRay(_camera.transform.position, _camera.transform.forward * 5f);
    }

    public void SetActive(bool state)
    {
        _camera.enabled = state;
    }

    public Ray GetRay()
    {
	    // Viewport (0.5, 0.5) is the center of the camera's view.
	    return _camera.ViewportPointToRay(Vector3.one / 2f);
    }
}
