/*
 * Turns this object each frame so it faces a target along the direction scaled by Plane, and can
 * take the player as its target when none is set.
 */
using GALMEZA.Game.Person;
using UnityEngine;

public class LookAt : MonoBehaviour
{

    [SerializeField] private Transform _targetTransform;
    [SerializeField]
    Vector3 _lookAxis = Vector3.forward;
    public Transform TargetTargetTransform
    {
        get
        {
            return _targetTransform;
        }

        set
        {
            _targetTransform = value;
        }
    }

    /// <summary>
    /// Per-axis mask on the direction: (1,0,1) removes the height difference, so the object turns
    /// only horizontally.
    /// </summary>
    [SerializeField] private Vector3 Plane               = Vector3.one;
    public bool FollowPlayer = false;
    public float Speed = 10;

    void LateUpdate()
    {
        if(!TargetTargetTransform)
        {
            if(FollowPlayer && PersonInput.HasInstance)
            {
                // The player becomes the target, but the first turn happens on the next frame.
                _targetTransform = PersonInput.Instance.transform;
            }

            return;
        }

        UpdateLook();
    }

    public void UpdateLook()
    {

        if(!_targetTransform)
        {
            return;
        }

        var final = Vector3.Scale(_targetTransform.position - transform.position, Plane);

        if(final == Vector3.zero)
        {
            return;
        }

        // Builds a rotation with _lookAxis as up and applies it to the forward axis; the result
        // is the masked direction itself.
        transform.forward = Quaternion.LookRotation(final, _lookAxis) * Vector3.forward;
    }
}
