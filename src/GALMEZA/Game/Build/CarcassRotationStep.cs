/*
 * A rotation step per build type, stored as Euler angles in degrees and exposed as a quaternion.
 */
using UnityEngine;

namespace GALMEZA.Game.Build
{
    [System.Serializable]
    public class CarcassRotationStep
    {
        [HideInInspector]
        public string Name;
        public BuildType BuildType;
        [SerializeField]
        private Vector3 _rotationStep;

        public Quaternion RotationStep => Quaternion.Euler(_rotationStep);
    }
}
