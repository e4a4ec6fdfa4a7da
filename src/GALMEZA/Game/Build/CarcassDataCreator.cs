/*
 * Editor tool that rewrites the assigned CarcassData from the dots transforms. Each dot becomes a
 * CarcassDot with this object's BuildType, its position relative to this transform, and a matrix
 * offset along X.
 */
using System.Linq;
using UnityEngine;

namespace GALMEZA.Game.Build
{
    public class CarcassDataCreator : MonoBehaviour
    {
        [SerializeField]
        private Transform[] dots;
        
        public BuildType BuildType;
        public CarcassData dataToFill;

        public int delta;
        
        [ContextMenu("Rewrite Carcass data")]
        public void Set()
        {
            // delta is reset, then incremented inside Select before each dot is built, so the
            // first dot gets Vector3.right * 1 and the third Vector3.right * 3; ToArray runs the
            // projection once, in order.
            delta = 0;
            var res = dots.Select(x =>
            {
                delta++;
                return new CarcassDot()
                {
                    BuildType = BuildType,
                    WorldLocalDelta = transform.InverseTransformPoint(x.transform.position),
                    MatrixLocalDelta = Vector3.right * delta
                };
            }).ToArray();
            // Replaces the whole Dots array rather than appending to it.
            dataToFill.Dots = res;
        }
    }
}
