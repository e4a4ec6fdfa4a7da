/*
 * One snap point on a build piece, holding its build type, its world and matrix offsets, and its
 * rotation.
 */
using UnityEngine;

namespace GALMEZA.Game.Build
{
    [System.Serializable]
    public class CarcassDot
    {
        public string Name;
        public Vector3 WorldLocalDelta;
        public Quaternion WorldLocalRotation;
        public Vector3 MatrixLocalDelta;
        public BuildType BuildType;
    }
}
