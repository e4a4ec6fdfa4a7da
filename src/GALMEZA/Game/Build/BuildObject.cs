/*
 * Makes a buildable piece act as placed. While it is unplaced, its colliders and chosen
 * interaction behaviours stay off; the editor menu actions InitColliders and Find switch them off.
 * Place turns them back on, spawns a pooled nav-mesh child for floor-like types, prepares the save
 * handler and can register the piece with SaveController. The piece can also toggle the connection
 * parts that match a neighbour's direction. When a sibling EnvironmentObject reports destruction,
 * it hands itself to MatrixManager. ConnectionDot is a serializable record of a build type, a
 * transform and an offset, and its name text follows its type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GALMEZA.Game.Environment;
using GALMEZA.Game.Interact;
using GALMEZA.Game.SaveLoadModule;
using GALMEZA.Patterns;
using GALMEZA.Portable;
using GALMEZA.Portable.Pool;
using UnityEngine;
using GameObjectVector3Pair = GALMEZA.Portable.Extensions.GameObjectVector3Pair;

namespace GALMEZA.Game.Build
{
    [Serializable]
    public class BuildObject : MonoBehaviour, IMatrixPart
    {
        /// <summary>
        /// Set by the saved-grid Matrix constructor to the piece whose instance id matches this
        /// piece's saved root id.
        /// </summary>
        public BuildData Parent;

        [SerializeField] public BuildType BuildType;

        /// <summary>
        /// Zero means the piece belongs to no matrix. AddToSave registers with SaveController only
        /// then, and the Matrix constructors overwrite this with their own id.
        /// </summary>
        [Tooltip("Leave it ZERO!")] [SerializeField]
        private int _matrixId;

        public string[] Tags;
        /// <summary>
        /// Each pair links a part to toggle (first) with a local offset (second). SetActiveCombines
        /// doubles the offset and turns it into world space before matching.
        /// </summary>
        public GameObjectVector3Pair[] combineDeactivate;

        /// <summary>
        /// Filled by the InitColliders menu action, which also disables every collider, so the
        /// piece has no active collision until ActivateColliders runs.
        /// </summary>
        [Header("Important: Use \"InitColliders\"!")] [SerializeField]
        protected List<Collider> _colliders;

        private bool _isPlaced;

        [Tooltip("Behaviours That activates after place")] [SerializeField]
        private MonoBehaviour[] _activateBehaviours;

        /// <summary>
        /// Size.y is how many stacked grid cells the piece fills. Matrix.SetElement writes the
        /// piece into that many y cells, and ExpandMatrixWithElement grows the grid by Size.y - 1
        /// extra rows. The default (0,1,0) fills one cell.
        /// </summary>
        [Header("Important: Set Size! ")] [Tooltip("Bug: Wrong Matrix Incert! ")] [SerializeField]
        public Vector3 Size = Vector3.up;

        /// <summary>
        /// Keeps the spawned nav-mesh child, so AddNavMesh spawns it at most once.
        /// </summary>
        private GameObject _dynamicNavMesh;
        [Header("SaveGameFiles Instance")] [SerializeField] private InstanceSave _instanceSave;

        /// <summary>
        /// The quaternion (0,1,0,0) is a 180-degree turn about Y, which maps (x, y, z) to (-x, y,
        /// -z).
        /// </summary>
        private Quaternion quaternion180Y = new Quaternion(0, 1, 0, 0);
        private Quaternion quaternion90Y = Quaternion.Euler(0, 90, 0);

        public int MatrixId
        {
            get => _matrixId;
            set => _matrixId = value;
        }

        /// <summary>
        /// The incoming offset is turned 180 degrees about Y before comparing. Example: input
        /// (1,0,0) becomes (-1,0,0). On an unrotated, unscaled piece, an entry with second
        /// (-0.5,0,0) doubles to (-1,0,0) and matches, so its first object is set to state. Only
        /// the first match changes; no match, or a missing object, does nothing.
        /// </summary>
        public void SetActiveCombines(Vector3 worldSpaceCombines, bool state = false)
        {
            worldSpaceCombines = quaternion180Y * worldSpaceCombines;

            // A zero offset after the turn points at this piece itself, so nothing is toggled.
            if (worldSpaceCombines == Vector3.zero)
            {
                Debug.LogWarning("[BuildObject] Found My Self");
                return;
            }

            GameObjectVector3Pair matchCombines = null;

            foreach (var item in combineDeactivate)
            {
                // TransformVector applies rotation and scale but not position. Both sides are
                // rounded to 0.1 so that small float differences still compare equal.
                Vector3 combineWorld = transform.TransformVector(item.second * 2);
                combineWorld = combineWorld.Round(0.1f);

                if (combineWorld == worldSpaceCombines.Round(0.1f))
                {
                    matchCombines = item;
                    break;
                }
            }

            if (matchCombines != null && matchCombines.first != null)
            {
                matchCombines.first.SetActive(state);
            }
        }

        private void Reset()
        {
        }

        [ContextMenu("Init Colliders")]
        protected void InitColliders()
        {
            // Rebuilt from scratch on each run. GetComponentsInChildren also returns colliders on
            // this GameObject, but by default only active ones.
            _colliders = new List<Collider>();
            _colliders.AddRange(GetComponentsInChildren<Collider>());
            foreach (Collider item in _colliders)
            {
                item.enabled = false;
            }
        }

        public void ActivateColliders()
        {
            foreach (var item in _colliders)
            {
                // The null check skips colliders destroyed since InitColliders ran.
                if (item != null)
                    item.enabled = true;
            }
        }

        public bool IsPlaced => _isPlaced;

        [ContextMenu("Find Interactables")]
        void Find()
        {
            // Prefers the InteractableStateMachine. When there is none, the array holds a single
            // null and the fallback takes every InteractableBase on this object instead. Whatever
            // is chosen is disabled here, so only ActivateBehaviours turns it on.
            _activateBehaviours = new MonoBehaviour[]
            {
                GetComponent<InteractableStateMachine>()
            };

            if (_activateBehaviours.Length == 0 || _activateBehaviours[0] == null)
            {
                _activateBehaviours = GetComponents<InteractableBase>()
                    .Where(x => x != this).ToArray();
            }

            foreach (var item in _activateBehaviours)
            {
                item.enabled = false;
            }
        }

        /// <summary>
        /// Enables behaviours, colliders and nav mesh, then initialises the handler of this piece's
        /// own InstanceSave, which is added if missing. When add is true, it then passes saveObject
        /// to AddToSave. Calling it again re-enables everything, but AddNavMesh spawns no second
        /// child.
        /// </summary>
        public void Place(IInstanceSave saveObject, bool add = true)
        {
            _isPlaced = true;

            ActivateBehaviours();
            ActivateColliders();
            AddNavMesh();

            InstanceSave.InitializeHandler(null);

            if (add)
                AddToSave(saveObject);
        }

        public void AddNavMesh()
        {
            // Only Foundation, Floor and Stairs get a nav mesh. It is loaded from Resources under
            // BUILD_PATH + "DynamicNavMesh/" + the type name, e.g. ending in DynamicNavMesh/Floor,
            // and spawned as a child at this piece's pose with unit scale.
            if ((BuildType == BuildType.Foundation || BuildType == BuildType.Floor || BuildType == BuildType.Stairs) &&
                !_dynamicNavMesh)
            {
                _dynamicNavMesh = SmartPool.Instance.Spawn(
                    Resources.Load<GameObject>(BuildController.BUILD_PATH + "DynamicNavMesh/" + BuildType.ToString()),
                    transform.position,
                    transform.rotation, transform, Vector3.one);
            }
        }

        public void AddToSave(IInstanceSave saveObject)
        {
            // With no save object given, this falls back to an IInstanceSave on this GameObject;
            // if none exists, the id stays 0.
            if (saveObject == null)
                saveObject = GetComponent<IInstanceSave>();

            int handlerId = 0;
            if (saveObject != null)
            {
                // A HandlerId of 0 is treated as not yet initialised.
                if (saveObject.HandlerId == 0)
                    saveObject.InitializeHandler(null);
                handlerId = saveObject.HandlerId;
            }

            // Pieces with a nonzero MatrixId are not registered here.
            if (MatrixId == 0)
            {
                SaveController.Instance.AddObject(gameObject, handlerId);
            }
        }

        public void ActivateBehaviours()
        {
            for (int i = 0; i < _activateBehaviours.Length; i++)
            {
                if (_activateBehaviours[i] != null)
                {
                    _activateBehaviours[i].enabled = true;
                }
            }
        }

        public virtual void OnEnable()
        {
            // OnEnable and OnDisable subscribe and unsubscribe in pairs, so re-enabling a pooled
            // object does not stack handlers.
            var env = GetComponent<EnvironmentObject>();
            if (env)
                env.OnDestroyHandlerLocal += OnEnvironmentDestroy;
        }

        public virtual void OnDisable()
        {
            var env = GetComponent<EnvironmentObject>();
            if (env)
                env.OnDestroyHandlerLocal -= OnEnvironmentDestroy;
        }

        public void OnEnvironmentDestroy()
        {
            Debug.Log("OnEnvironmentDestroy");
            // Hands this piece to MatrixManager.DeleteElementWithDependencies when the sibling
            // EnvironmentObject raises its destroy event.
            Singleton<MatrixManager>.Instance.DeleteElementWithDependencies(this, null);
        }

        public InstanceSave InstanceSave
        {
            // Lazy lookup in three steps: the serialized reference, then a component already on
            // this GameObject, then a newly added one. Callers get a component even when none was
            // assigned.
            get
            {
                if (_instanceSave == null)
                    _instanceSave = GetComponent<InstanceSave>();

                if (_instanceSave == null)
                {
                    _instanceSave = gameObject.AddComponent<InstanceSave>();
                }

                return _instanceSave;
            }
        }

        [ContextMenu("Debug Matrix Position")]
        protected void DebugMatrixPosition()
        {
            // Logs the matrix id and the index where this piece is found in that matrix.
            Matrix<BuildObject> matrix = Singleton<MatrixManager>.Instance.FindMatrixById(MatrixId);
            Vector3 index = matrix.Elements.FindIndex(this);
            Debug.Log(MatrixId + " " + index);
        }
    }

    [Serializable]
    public class ConnectionDot
    {
        // ReSharper disable once NotAccessedField.Local
        private string       name;
        public  BuildType    _buildType;
        public  Transform    BuildTransform;
        public  Vector3      Delta;

        public ConnectionDot() => name = _buildType.ToString();

        public BuildType BuildType
        {
            get => _buildType;
            set
            {
                _buildType = value;
                name       = _buildType.ToString();
            } 
        }
    }
}
