/*
 * Where a character looks. The look is the body's rotation turned by _targetRotation (pitch x and
 * yaw y relative to the body, roll z); _targetRoot, the head pivot the first-person camera follows,
 * is kept at that rotation. The pitch stays within MaxPitch; with EnableYClamp the yaw stays within
 * YClamp degrees of the body's facing.
 */
using System;
using UnityEngine;

namespace GALMEZA.Game.Person
{
    [Serializable]
    public class LookTargetManager
    {
        public Transform _targetRoot;
        public Vector3 _targetRotation;
        public bool EnableYClamp;
        public float MaxPitch = 80f;
        public float YClamp = 60f;

        [NonSerialized]
        private Transform _body;

        public Quaternion Rotation
        {
            get { return _body.rotation * Quaternion.Euler(_targetRotation); }
        }

        private Vector3 Origin
        {
            get { return _targetRoot ? _targetRoot.position : _body.position; }
        }

        public void Init(Transform body)
        {
            _body = body;
            Apply();
        }

        public void Rotate(float yaw, float pitch)
        {
            _targetRotation.y += yaw;
            _targetRotation.x += pitch;
            Clamp();
            Apply();
        }

        /// <summary>
        /// Turns the look the fraction t of the way toward position; returns the angle in degrees
        /// still left between the look and the position.
        /// </summary>
        public float LookAt(Vector3 position, float t)
        {
            var toTarget = position - Origin;
            var local = Quaternion.Inverse(_body.rotation) * toTarget;
            if (local.sqrMagnitude < 1e-8f)
            {
                return 0;
            }

            var yaw = Mathf.Atan2(local.x, local.z) * Mathf.Rad2Deg;
            var pitch = -Mathf.Atan2(local.y, new Vector2(local.x, local.z).magnitude) * Mathf.Rad2Deg;
            _targetRotation.x = Mathf.LerpAngle(_targetRotation.x, pitch, t);
            _targetRotation.y = Mathf.LerpAngle(_targetRotation.y, yaw, t);
            Clamp();
            Apply();

            return Vector3.Angle(Rotation * Vector3.forward, toTarget);
        }

        public void Apply()
        {
            if (_targetRoot && _body)
            {
                _targetRoot.rotation = Rotation;
            }
        }

        private void Clamp()
        {
            _targetRotation.x = Mathf.Clamp(_targetRotation.x, -MaxPitch, MaxPitch);
            _targetRotation.y = EnableYClamp
                ? Mathf.Clamp(_targetRotation.y, -YClamp, YClamp)
                : Mathf.DeltaAngle(0, _targetRotation.y);
        }
    }
}
