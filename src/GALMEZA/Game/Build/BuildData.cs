/*
 * A buildable object that owns a carcass of connection dots that other objects snap onto.
 * CarcassAsset lists dots with local offsets, rotations and build types, measured from
 * CarcassTransform. While BuildController places an object, SetActiveDot, subscribed to
 * OnPlacingObjectChange, spawns pooled markers at the dots matching that object's type and clears
 * them when placing ends; the markers point back here through Parent. Remove deletes the object
 * from its matrix when the environment object's destroy handler fires, and SaveDots writes scene
 * dots into a new CarcassData asset.
 */
using System.Collections.Generic;
using System.Linq;
using GALMEZA.Game.Environment;
using GALMEZA.Portable;
using GALMEZA.Portable.Pool;
using GALMEZA.Portable.Singletons;
using UnityEngine;
using UnityEngine.Serialization;

namespace GALMEZA.Game.Build
{
    [System.Serializable]
    public class BuildData : BuildObject, IEnvironmentDestoyReaction
    {
        [FormerlySerializedAs("ConnectionDots")] [SerializeField] public CarcassData CarcassAsset;
        public ConnectionDot[] DotsData;
        [SerializeField] Transform _carcassTransform;
        EnvironmentObject _eo;
        public GameObject VisualDotPrefab;
        public List<GameObject> VisualDots = new List<GameObject>();

        /// <summary>
        /// Falls back to the object's own transform when no carcass transform is assigned.
        /// </summary>
        [SerializeField] public Transform CarcassTransform
        {
            get
            {
                if (_carcassTransform == null)
                {
                    return transform;
                }

                return _carcassTransform;
            }
        }

        /// <summary>
        /// Dots of the carcass that accept the given BuildType.
        /// </summary>
        public CarcassDot[] GetPoint(BuildType type)
        {
            return CarcassAsset.Dots.Where(x => x.BuildType == type).ToArray();
        }

        /// <summary>
        /// Looks up this object's matrix by MatrixId, takes its first index there and returns the
        /// elements around it within size; elements that are not BuildData come back as null.
        /// </summary>
        public BuildData[] GetRoots(Vector3 size)
        {
            var matrix = MatrixManager.Instance.FindMatrixById(MatrixId).Elements;
            var index = matrix.FindIndexes(this)[0];
            return matrix.GetElements(index, size).Select(x => x as BuildData).ToArray();
        }

        /// <summary>
        /// Editor action: copies each ConnectionDot's local position, rotation, matrix delta, name
        /// and type into a new CarcassData and saves it as an asset.
        /// </summary>
        [ContextMenu("SaveDots")]
        public void SaveDots()
        {
            var data = ScriptableObject.CreateInstance<CarcassData>();
            CarcassDot[] result = new CarcassDot[DotsData.Length];

            for (int i = 0; i < result.Length; i++)
            {
                result[i] = new CarcassDot();
                result[i].WorldLocalDelta = DotsData[i].BuildTransform.localPosition;
                result[i].WorldLocalRotation = DotsData[i].BuildTransform.localRotation;
                result[i].MatrixLocalDelta = DotsData[i].Delta;
                result[i].Name = DotsData[i].BuildTransform.gameObject.name;
                result[i].BuildType = DotsData[i]._buildType;
            }

            data.Dots = result;

            ScriptableObjectUtility.SaveAsset(data);
        }

        /// <summary>
        /// Looks up the EnvironmentObject component on first access and caches it.
        /// </summary>
        public EnvironmentObject Eo => _eo ?? (_eo = GetComponent<EnvironmentObject>());

        public override void OnEnable()
        {
            base.OnEnable();
            BuildController.OnPlacingObjectChange += SetActiveDot;

            // The destroy handler is hooked only if _eo is already cached when the object is
            // enabled.
            if (_eo != null)
            {
                _eo.OnDestroyHandlerLocal += Remove;
            }
        }

        public override void OnDisable()
        {
            base.OnDisable();
            // Clearing first returns any markers to the pool before the event subscription is
            // dropped.
            SetActiveDot(null);
            BuildController.OnPlacingObjectChange -= SetActiveDot;
            if (_eo != null)
            {
                _eo.OnDestroyHandlerLocal -= Remove;
            }
        }

        public void Remove()
        {
            MatrixManager.Instance.DeleteElement(this);
        }

        public void SetActiveDot(BuildObject obj)
        {
            // Null means placing ended, and this object means it is itself being placed; both
            // despawn the markers, and the pool check skips despawning once SmartPool is gone.
            if (obj == null || obj == this)
            {
                for (int i = 0; i < VisualDots.Count; i++)
                {
                    if (AutoSingletonMonoBehaviour<SmartPool>.Instance)
                        AutoSingletonMonoBehaviour<SmartPool>.Instance.Despawn(VisualDots[i]);
                }

                VisualDots.Clear();
                return;
            }

            if (CarcassAsset != null)
            {
                // One marker per dot matching the placed object's type; Parent and MatrixId let
                // ConnectCheck resolve a marker hit to this BuildData.
                foreach (var item in CarcassAsset.Dots.Where(x => x.BuildType == obj.BuildType))
                {
                    var dot = AutoSingletonMonoBehaviour<SmartPool>.Instance.Spawn(VisualDotPrefab);
                    var visual = dot.GetComponent<BuildObject>();
                    if (visual)
                    {
                        visual.Parent = this;
                        visual.MatrixId = MatrixId;
                    }

                    VisualDots.Add(dot);
                    // Uses the same offset rule as ConnectCheck's dot position.
                    dot.transform.position = CarcassTransform.position + transform.TransformVector(item.WorldLocalDelta);
                }
            }
            else
            {
                Debug.Log("Carcass Asset NotFound");
            }
        }
    }
}
