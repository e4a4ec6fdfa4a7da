/*
 * Holds a build piece's snap dots and its per-build-type rotation steps, and picks the dot where a
 * new piece of a given type can attach. GetNearestAvalibleDot turns each matching dot into a world
 * position relative to the root piece and keeps the closest one. A dot is accepted only when the
 * matrix cell it points to is empty and MatrixManager reports that cell as stable.
 */
using System.Linq;
using GALMEZA.Patterns;
using GALMEZA.Portable;
using UnityEngine;

namespace GALMEZA.Game.Build
{
    public class CarcassData : ScriptableObject
    {
        public CarcassDot[] Dots;

        /// <summary>
        /// Five Foundation entries serve as the default until the context-menu action rebuilds the
        /// array.
        /// </summary>
        public CarcassRotationStep[] RotationSteps = new CarcassRotationStep[]
        {
            new CarcassRotationStep{BuildType = BuildType.Foundation},
            new CarcassRotationStep{BuildType = BuildType.Foundation},
            new CarcassRotationStep{BuildType = BuildType.Foundation},
            new CarcassRotationStep{BuildType = BuildType.Foundation},
            new CarcassRotationStep{BuildType = BuildType.Foundation},
        };

        [ContextMenu("Init Rotation Steps")]
        private void InitRotationSteps()
        {
            // Rebuilds RotationSteps with one entry per BuildType name, in declaration order,
            // discarding any rotation values set earlier.
            var names = System.Enum.GetNames(typeof(BuildType));
            RotationSteps = new CarcassRotationStep[names.Length];

            for (int i = 0; i < names.Length; i++)
            {
                RotationSteps[i] = new CarcassRotationStep { BuildType = (BuildType)System.Enum.Parse(typeof(BuildType), names[i]), Name = names[i], };
            }
        }

        public CarcassDot GetNearestAvalibleDot(BuildData rootBuildObject, Vector3 position, BuildType type)
        {
            int nearestIndex = -1;
            float distance = float.PositiveInfinity;

            // Only dots of the requested type compete, and with none the method returns null.
            var similarCarcassDot = Dots.Where((x) => x.BuildType == type).ToArray();

            var matrix = MatrixManager.Instance.FindMatrixById(rootBuildObject.MatrixId);

            for (int i = 0; i < similarCarcassDot.Length; i++)
            {
                // The root transform scales and rotates the local offset, which is then added to
                // the carcass transform's position.
                var dotPosition = rootBuildObject.CarcassTransform.position + rootBuildObject.transform.TransformVector(similarCarcassDot[i].WorldLocalDelta);

                // Squared distances keep the same ordering as real distances without a square
                // root. The cell checks run only for a dot that would beat the current best.
                if ((position - dotPosition).sqrMagnitude < distance)
                {
                    var localIndex = matrix.Elements.FindIndex(rootBuildObject);
                    // The dot's cell is the root's matrix index shifted by MatrixLocalDelta, and
                    // any element already in that cell rules the dot out.
                    var elementsAtPosition = matrix.Elements.GetElement(localIndex + similarCarcassDot[i].MatrixLocalDelta);

                    if (elementsAtPosition != null)
                    {
                        continue;
                    }

                    if(!MatrixManager.Instance.IsStable(matrix, type, localIndex + similarCarcassDot[i].MatrixLocalDelta))
                    {
                        continue;
                    }

                    nearestIndex = i;
                    distance = (position - dotPosition).sqrMagnitude;
                }
            }

            // nearestIndex stays -1 when every candidate was too far, occupied or unstable, which
            // gives null.
            return nearestIndex < 0 ? null : similarCarcassDot[nearestIndex];
        }
    }
}
