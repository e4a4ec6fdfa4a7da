/*
 * Makes this object follow another transform in LateUpdate, copying or interpolating position and
 * rotation per axis and adding an offset. With no target, it can take the player's transform from
 * the PersonInput singleton. Position and rotation updates are each skipped when their speed
 * vector is zero.
 */
using GALMEZA.Game.Person;
using GALMEZA.Portable.Singletons;
using UnityEngine;

public class FollowTarget : MonoBehaviour
{
    [SerializeField]
    private Transform _transform;

    [Header("Position")]
    public OffsetType OffsetType;
    public Vector3 Offset;
    
    [Header("Rotation")]
    public Vector3 RotationOffset;

    public bool FollowPlayer;

    [Space(10)]
    public Vector3 PositionSyncSpeed = Vector3.one/2;
    public Vector3 RotationSyncSpeed = Vector3.one/2;


    public Transform TargetTransform { get { return _transform; } set { _transform = value; } }

    private void LateUpdate()
    {
        if (!TargetTransform)
        {
            if (FollowPlayer && PersonInput.HasInstance)
            {
                _transform = PersonInput.Instance.transform;
            }
            // Returns even after assigning the player, so following starts next frame.
            return;
        }

        if (PositionSyncSpeed.sqrMagnitude > 0)
        {
            UpdatePosition();
        }
        if (RotationSyncSpeed.sqrMagnitude > 0)
        {
            UpdateRotation();
        }
    }


    public void UpdatePosition()
    {
        var position = transform.position;

        if (PositionSyncSpeed == Vector3.one)
        {
            position = TargetTransform.position;
        }
        else
        {
            // A fixed fraction per frame depends on frame rate: at 0.5 with no offset, an axis 10
            // units away is 5 away after one frame, 2.5 after two.
            position.x = Mathf.Lerp(position.x, TargetTransform.position.x, PositionSyncSpeed.x);
            position.y = Mathf.Lerp(position.y, TargetTransform.position.y, PositionSyncSpeed.y);
            position.z = Mathf.Lerp(position.z, TargetTransform.position.z, PositionSyncSpeed.z);
        }

        // Offset is added after interpolation: Global in world axes, Local rotated by this object,
        // TargetLocal by the target.
        switch (OffsetType)
        {
            case OffsetType.Global:
                position += Offset;
                break;
            case OffsetType.Local:
                position += transform.TransformDirection(Offset);
                break;
            case OffsetType.TargetLocal:
                position += TargetTransform.TransformDirection(Offset);
                break;
            default:
            throw new System.ArgumentOutOfRangeException();
        }

        transform.position = position;

    }
    public void UpdateRotation()
    {
        if (RotationSyncSpeed == Vector3.zero)
        {
            return;
        }
        else if (RotationSyncSpeed == Vector3.one)
        {
            // RotationOffset is added to the target's Euler angles before conversion.
            transform.rotation = Quaternion.Euler(TargetTransform.rotation.eulerAngles + RotationOffset);
        }
        else
        {
            // LerpAngle takes the shortest way around, so 350 to 10 passes through 0.
            var rotation = Quaternion.Euler(
                    Mathf.LerpAngle(transform.rotation.eulerAngles.x ,TargetTransform.rotation.eulerAngles.x + RotationOffset.x, RotationSyncSpeed.x),
                    Mathf.LerpAngle(transform.rotation.eulerAngles.y ,TargetTransform.rotation.eulerAngles.y + RotationOffset.y, RotationSyncSpeed.y),
                    Mathf.LerpAngle(transform.rotation.eulerAngles.z ,TargetTransform.rotation.eulerAngles.z + RotationOffset.z, RotationSyncSpeed.z)
                );

            transform.rotation = rotation;
        }
    }


    /// <summary>
    /// Applies only the offset step of UpdatePosition to a given point, without interpolation or
    /// moving this object.
    /// </summary>
    public Vector3 CalculatePosition(Vector3 current)
    {
        switch (OffsetType)
        {
            case OffsetType.Global:
                current += Offset;
                break;
            case OffsetType.Local:
                current += transform.TransformDirection(Offset);
                break;
            case OffsetType.TargetLocal:
                current += TargetTransform.TransformDirection(Offset);
                break;
            default:
                throw new System.ArgumentOutOfRangeException();
        }
        return current;
    }
}
