/*
 * Drives placing a buildable object in front of the camera. Build (hooked to the context menu's
 * OnBuild) or BuildResources (from a craft recipe) spawns a pooled prefab, and TurnOn starts the
 * Placing coroutine, which calls FindRoot every 0.03 s. FindRoot raycasts from the main camera and
 * gathers nearby BuildObjects. It lets ConnectCheck snap the object to the nearest free carcass
 * dot, otherwise placing it on tagged surfaces, and sets the tint state. AcceptPlaceItem checks
 * the aim again, places the object through MatrixManager or on its own, then spawns another while
 * the record count or craft resources allow. The static _dot and rootPlaceItem carry the latest
 * snap result from ConnectCheck to AcceptPlaceItem.
 */
using GALMEZA.Game.DataBase;
using GALMEZA.Game.Environment;
using GALMEZA.Game.Tips;
using GALMEZA.Plugins.Splunk;
using GALMEZA.Reusable.Scriptable;
using GALMEZA.Portable;
using GALMEZA.Portable.Pool;
using GALMEZA.Portable.Singletons;
using GALMEZA.Services.Analytics;
using System;
using System.Collections;
using System.Linq;
using GALMEZA.Game.Craft;
using UnityEngine;
using Zenject;

namespace GALMEZA.Game.Build
{
    public class PlacingData
    {
        public BuildData RootBuildData;
        public Vector3 NearVector;
    }
    public class BuildController : GALMEZA.Patterns.Singleton<BuildController>
    {
        /// <summary>
        /// Prefix for pooled prefab paths; GetPath appends the resource path resolved by
        /// DataBaseManager.
        /// </summary>
        public static string BUILD_PATH = "BuildPrimitives/";
        /// <summary>
        /// Reach in world units of every camera ray, and the distance at which the preview floats
        /// when nothing is hit.
        /// </summary>
        private const float MaxLegth = 15f;
        [SerializeField] public CarcassData CarcassData;
        [SerializeField] public SimpleAudioEvent AudioEvent;
        public MaterialSwapEffector BuildEffector;
        /// <summary>
        /// Interval between FindRoot calls in Placing; kept in a field so each step reuses one wait
        /// object.
        /// </summary>
        private WaitForSeconds _waiter = new WaitForSeconds(0.03f);
        private BuildObject _activeBuildObject;
        protected BuildState _buildState = BuildState.Default;
        /// <summary>
        /// Set while placing from an inventory record; AcceptPlaceItem decrements its Count and
        /// respawns until it reaches zero.
        /// </summary>
        private InventoryRecord _activeBuildRecord;
        /// <summary>
        /// Craft recipe being placed; a default CraftPivot with ResultId 0 means none, which Cancel
        /// and AcceptPlaceItem test.
        /// </summary>
        public CraftPivot _currentPivot;
        [Inject] PlayerSignal _playerSignal;
        [Inject] CraftSignal _craftSignal;
        /// <summary>
        /// The running Placing enumerator; null means no session, which makes Cancel and TurnOff
        /// return early.
        /// </summary>
        private IEnumerator _placing;
        private static Vector3 nearVector;
        /// <summary>
        /// Snap target and dot chosen by the latest ConnectCheck; static, and read by
        /// AcceptPlaceItem when it calls MatrixManager.NewElement.
        /// </summary>
        private static BuildData rootPlaceItem;
        private static CarcassDot _dot;
        /// <summary>
        /// Raised on every ActiveBuildObject assignment, including null; BuildData instances use it
        /// to show or clear their visual dots.
        /// </summary>
        public static event Action<BuildObject> OnPlacingObjectChange;
        public enum BuildState : byte
        {
            Default,
            Active,
            Error,
        }
        public BuildObject ActiveBuildObject
        {
            get { return _activeBuildObject; }
            private set
            {
                // Clearing hides the effector only when an object was active, so a second null
                // skips it.
                if (value == null)
                {
                    if (_activeBuildObject)
                        BuildEffector.SetActive(false);
                    _activeBuildObject = value;
                }
                else
                {
                    _activeBuildObject = value;
                    // The effector is set up on the new object, and the state field is reset
                    // directly, bypassing the buildState setter and its recolouring.
                    BuildEffector.GameInitialize(value.gameObject);
                    BuildEffector.SetActive(true);
                    _buildState = BuildState.Default;
                }
                // Fires for null too, so listeners can clear visuals for the previous object.
                if (OnPlacingObjectChange != null) OnPlacingObjectChange.Invoke(_activeBuildObject);
            }
        }

        public BuildState buildState
        {
            get { return _buildState; }
            set
            {
                // Same-state assignments return before logging or recolouring, so FindRoot can set
                // the state on every tick.
                if (_buildState == value)
                    return;
                // Reads the property before the assignment, so the log shows the previous state.
                Debug.Log("[BuildController] -> BuildState" + this.buildState);
                _buildState = value;
                switch (_buildState)
                {
                    case BuildState.Default:
                        // Unity colours add per component without clamping: green (0,1,0,1) plus
                        // gray (0.5,0.5,0.5,1) minus 1.7 black (0,0,0,1.7) gives
                        // (0.5,1.5,0.5,0.3), a translucent green; the Error case yields
                        // (1.5,0.5,0.5,0.3).
                        BuildEffector.SetColor(Color.green + Color.gray - Color.black * 1.7f);
                        break;
                    case BuildState.Active:
                        BuildEffector.SetColor(Color.green + Color.gray - Color.black * 1.7f);
                        break;
                    case BuildState.Error:
                        BuildEffector.SetColor(Color.red + Color.gray - Color.black * 1.7f);
                        break;
                    default:
                        BuildEffector.SetActive(false);
                        break;
                }
            }
        }

        void OnEnable()
        {
            // Lets the context menu start placement of an inventory record.
            ContextMenuUIController.OnBuild += Build;
        }

        void OnDisable()
        {
            ContextMenuUIController.OnBuild -= Build;
        }

        public void SetBuildState(BuildState state)
        {
            buildState = state;
        }

        public void BuildResources(CraftPivot pivot)
        {
            // Ends any running session first; for a previous recipe, Cancel repeats
            // DiscardResources with true before this recipe's resources are discarded.
            Cancel();

            var records = DataBaseManager.BalanceDataBase.GetRecords<CraftRecord, CraftRecord>(rec =>
                rec.RecepieId == pivot.RecepieId);

            Debug.Log("Discard Resources " + records.Length);
            // One craft's worth of resources is discarded up front; if spawning fails, the branch
            // below calls DiscardResources again with true and clears the pivot.
            CraftManager.DiscardResources(records, 1, false);

            _currentPivot = pivot;

            // ResultId becomes a name and then a pool path through GetPath(int).
            var item = AutoSingletonMonoBehaviour<SmartPool>.Instance.Spawn(GetPath(pivot.ResultId));
            if (item == null)
            {
                SplunkController.Instance.SendException("[BuildController] All Ref",
                    "BuildController \n BuildResources(CraftPivot pivot) " + pivot.ResultId);
                CraftManager.DiscardResources(records, 1, true);
                _currentPivot = new CraftPivot();
                return;
            }

            TurnOn(item);
        }


        public void Build(InventoryRecord record)
        {
            // Cancel also clears _activeBuildRecord, so the record is assigned only after it.
            Cancel();

            _activeBuildRecord = record;

            GameObject obj = AutoSingletonMonoBehaviour<SmartPool>.Instance.Spawn(GetPath(record.Name));
            if (obj == null)
            {
                SplunkController.Instance.SendException("[BuildController] All Ref",
                    "BuildController \n Build(InventoryRecord record) " + record.Name);
                _activeBuildRecord = null;
                return;
            }

            TurnOn(obj);
        }

        /// <summary>
        /// The id is turned into a name by DataBaseManager.ToName, and that name's resources path
        /// is appended to "BuildPrimitives/".
        /// </summary>
        public static string GetPath(int id) => GetPath(DataBaseManager.ToName(id));

        public static string GetPath(string name) => BUILD_PATH + DataBaseManager.GetResourcesPath(name);

        /// <summary>
        /// Linear scan for the element of data closest to position, comparing squared magnitudes to
        /// avoid square roots; data must be non-empty, as index otherwise stays -1.
        /// </summary>
        public Vector3 GetMinDistance(Vector3[] data, Vector3 position)
        {
            int index = -1;
            float dist = float.PositiveInfinity;
            for (int i = 0; i < data.Length; i++)
            {
                if ((position - data[i]).sqrMagnitude < dist)
                {
                    index = i;
                    dist = (position - data[i]).sqrMagnitude;
                }
            }

            return data[index];
        }

        /// <summary>
        /// Maps overlap colliders to their nearest BuildObject up the parent chain, dropping nulls
        /// and the object being placed; a null array yields null, which ConnectCheck rejects.
        /// </summary>
        public BuildObject[] GetBuildObjects(Collider[] colliders, BuildObject buildObject)
        {
            if (colliders == null)
            {
                return null;
            }

            return colliders.Where(x => x != null).Select(x => x.GetComponentInParent<BuildObject>()).Where(x =>
                x != null && x != buildObject).ToArray();
        }

        /// <summary>
        /// Same mapping for raycast hits; hits must not be null.
        /// </summary>
        public BuildObject[] GetBuildObjects(RaycastHit[] hits, BuildObject buildObject)
        {
            return hits.Select(x => x.collider).Where(x => x != null).Select(x => x.GetComponentInParent<BuildObject>())
                .Where(x => x != null && x != buildObject).ToArray();
        }

        /// <summary>
        /// Among buildObjects with a non-zero MatrixId, picks the BuildData (the object itself or
        /// its Parent) whose carcass offers the available dot for buildObject's BuildType nearest
        /// to nearVector. On success it moves and rotates buildObject onto that dot and leaves the
        /// choice in rootPlaceItem and _dot.
        /// </summary>
        public bool ConnectCheck(BuildObject[] buildObjects, BuildObject buildObject, Vector3 nearVector)
        {
            if (buildObjects == null)
            {
                Debug.LogWarning("(buildObjects == null)");
                return false;
            }

            // Only rootPlaceItem is reset here; FindRoot clears _dot before calling, so both are
            // fresh for the final check.
            rootPlaceItem = null;

            Debug.DrawRay(nearVector, Vector3.up * 2f, Color.black);

            float smoll = float.PositiveInfinity;

            foreach (BuildObject bObject in buildObjects)
            {
                // MatrixId 0 marks an object outside any matrix, which cannot be snapped to.
                if (bObject.MatrixId == 0)
                {
                    continue;
                }

                Debug.DrawRay(bObject.transform.position, Vector3.up * 2f, Color.cyan);

                // Visual dot markers are BuildObjects whose Parent is the owning BuildData, so a
                // marker hit resolves to its owner.
                BuildData r = bObject as BuildData ?? bObject.Parent;

                if (r == null)
                {
                    continue;
                }

                if (r.CarcassAsset == null)
                {
                    continue;
                }

                CarcassDot dot = r.CarcassAsset.GetNearestAvalibleDot(r, nearVector, buildObject.BuildType);


                if (dot == null)
                {
                    continue;
                }

                // A dot's world position is the carcass position plus the dot's offset transformed
                // by the root's transform; an offset (1,0,0) on an unrotated, unscaled root at
                // (5,0,5) gives (6,0,5), distance 1 from a nearVector of (6,0,4).
                var dotDistance = (r.CarcassTransform.position +
                                   r.transform.TransformVector(dot.WorldLocalDelta) - nearVector).magnitude;

                Debug.DrawRay(r.transform.position + r.CarcassTransform.TransformVector(dot.WorldLocalDelta),
                    Vector3.up * dotDistance * 0.1f, Color.magenta);

                if (dotDistance < smoll)
                {
                    smoll = dotDistance;

                    _dot = dot;

                    rootPlaceItem = r;
                }
            }

            if (rootPlaceItem != null && _dot != null)
            {
                buildObject.transform.position =
                    rootPlaceItem.CarcassTransform.position + rootPlaceItem.transform.TransformVector(_dot.WorldLocalDelta);
                // Composes carcass rotation, the dot's stored rotation, then the Rotate steps
                // collected in _additiveRotation.
                buildObject.transform.rotation = rootPlaceItem.CarcassTransform.rotation * _dot.WorldLocalRotation * _additiveRotation;
            }

            return _dot != null && rootPlaceItem != null;
        }

        /// <summary>
        /// Gathers colliders, triggers ignored, within a sphere around hitPoint whose radius is the
        /// box collider's size diagonal; size (1,2,2) gives radius 3.
        /// </summary>
        public Collider[] CheckBox(BuildObject buildObject, Vector3 hitPoint, Quaternion needRotation,
            BoxCollider buildCollider)
        {
            var sphereScale = Mathf.Max(buildCollider.size.magnitude);

            Collider[] colliders =
                Physics.OverlapSphere(hitPoint, sphereScale, -1, QueryTriggerInteraction.Ignore);

            return colliders;
        }

        //root RAY
        private bool FindRoot(BuildObject buildObject)
        {
            // Clears the previous dot so an old one cannot satisfy ConnectCheck or
            // AcceptPlaceItem.
            _dot = null;

            Transform camTransform = Camera.main.transform;

            // Yaw-only camera rotation used for free placement, which keeps the object upright.
            Quaternion needRotation = Quaternion.Euler(0, camTransform.rotation.eulerAngles.y, 0);

            RaycastHit[] hits =
                Physics.RaycastAll(camTransform.position, camTransform.forward, MaxLegth, -1);

            // A BoxCollider on the object or a child is required; without one the state goes to
            // Error.
            BoxCollider buildCollider = buildObject.GetComponent<BoxCollider>();
            if (buildCollider == null)
                buildCollider = buildObject.GetComponentInChildren<BoxCollider>();

            if (buildCollider == null)
            {
                Debug.LogError("BoxCollider Not Found " + buildObject.name);
                SetBuildState(BuildState.Error);
                return false;
            }

            // Drops hits on the object's own collider and on colliders whose direct parent is the
            // object, so the ray does not catch the preview itself.
            hits = hits.Where(z => z.transform.parent != buildObject.transform && z.collider != buildCollider).ToArray();

            if (hits.Length == 0)
            {
                // With nothing hit, the preview floats at full ray length and placement is
                // refused.
                buildObject.transform.position = camTransform.position + camTransform.forward * MaxLegth;
                SetBuildState(BuildState.Error);
                return false;
            }

            RaycastHit nearHit = hits.Nearest(camTransform.position);

            Debug.DrawRay(camTransform.position, camTransform.forward * MaxLegth, Color.black);

            Debug.DrawLine(camTransform.position, nearHit.point, Color.green);

            // Objects around the hit point are snap candidates; a successful snap takes priority
            // over surface placement.
            Collider[] colliders = CheckBox(buildObject, nearHit.point, needRotation, buildCollider);


            BuildObject[] buildObjects = GetBuildObjects(colliders, buildObject);


            if (ConnectCheck(buildObjects, buildObject, nearHit.point))
            {
                SetBuildState(BuildState.Active);
                return true;
            }

            // Without a snap, only colliders whose tag is in the object's Tags count as valid
            // ground.
            hits = hits.Where(x => buildObject.Tags.Contains(x.collider.tag)).ToArray();

            // If the chosen hit is not a tagged surface, the preview still follows it, but in the
            // Error state.
            if (!hits.Contains(nearHit))
            {
                SetBuildState(BuildState.Error);
                buildObject.transform.position = nearHit.point;
                buildObject.transform.rotation = needRotation;
                return false;
            }


            if (hits.Length > 0)
            {
                buildObject.transform.position = nearHit.point;
                buildObject.transform.rotation = needRotation;
                // buildObjects is null only when CheckBox returned null; placement on the tagged
                // surface is then accepted.
                if (buildObjects == null)
                {
                    SetBuildState(BuildState.Active);
                    return true;
                }

                SetBuildState(BuildState.Active);
                // Otherwise the result depends on the tag of the hit's transform rather than its
                // collider.
                return buildObject.Tags.Contains(nearHit.transform.tag);
            }

            buildObject.transform.position = nearHit.point;
            buildObject.transform.rotation = needRotation;
            SetBuildState(BuildState.Error);
            return false;
        }

        private static PlacingData RootObject(BuildObject buildObject, Vector3 nearVector)
        {
            BuildData rootPlaceItem = null;

            BoxCollider buildCollider = buildObject.GetComponent<BoxCollider>();

            if (buildCollider == null)
                buildCollider = buildObject.GetComponentInChildren<BoxCollider>();

            Quaternion needRotation = Quaternion.Euler(0, Camera.main.transform.rotation.eulerAngles.y, 0);


            RaycastHit[] hits =
                Physics.RaycastAll(Camera.main.transform.position, Camera.main.transform.forward,
                    MaxLegth, -1, QueryTriggerInteraction.Ignore);

            //Find All Build Objects On Way
            var buildObjects = hits.Select(x => x.collider.GetComponentInParent<BuildObject>()).Where(x =>
                    x != null && x.gameObject != buildObject.gameObject
            ).ToArray();

            //Find Any Others Objects
            RaycastHit[] otherHits = hits.Where(x => x.collider.GetComponentInParent<BuildObject>() == null).ToArray();

            if (buildObjects.Length == 0 && otherHits.Length > 0)
            {
                buildObject.transform.position = otherHits[0].point;
                buildObject.transform.rotation = needRotation;
                return null;
            }

            if (otherHits.Length > 0)
                nearVector = otherHits[0].point;


            foreach (BuildObject g in buildObjects)
            {
                BuildData firstRoot = g as BuildData;
                rootPlaceItem = firstRoot ?? g.Parent;

                if (rootPlaceItem == null)
                {
                    Debug.LogWarning("_rootPlaceItem == null");
                    continue;
                }

                if (rootPlaceItem.CarcassAsset.GetNearestAvalibleDot(firstRoot, nearVector, buildObject.BuildType) ==
                    null)
                {
                    continue;
                }

                break;
            }

            PlacingData result = new PlacingData();

            result.NearVector = nearVector;
            result.RootBuildData = rootPlaceItem;
            return result;
        }

        private IEnumerator Placing()
        {
            if (ActiveBuildObject == null)
            {
                Debug.LogError("There is no BuildObject");
            }

            // Waits one frame before the first FindRoot.
            yield return null;            

            // The loop stops by itself once ActiveBuildObject becomes null, as after
            // AcceptPlaceItem, Cancel or TurnOff.
            while (ActiveBuildObject != null)
            {
                FindRoot(ActiveBuildObject);

                yield return _waiter;
            }

            Debug.Log("[BuildController] ->Placing Finished");
        }

        private bool CheckRayHits()
        {
            RaycastHit[] hits =
                Physics.RaycastAll(Camera.main.transform.position, Camera.main.transform.forward, MaxLegth, -1,
                    QueryTriggerInteraction.Ignore);

            return hits.Length > 0;
        }

        public void TurnOn(GameObject item)
        {
            // Assigning null first hides the effector and raises OnPlacingObjectChange with null,
            // clearing markers shown for a previous object before the new object's markers spawn.
            ActiveBuildObject = null;
            ActiveBuildObject = item.GetComponent<BuildObject>();
            // Restarts the coroutine so a single Placing loop drives the preview.
            if (_placing != null)
                StopCoroutine(_placing);
            _placing = Placing();
            StartCoroutine(_placing);
        }

        public void AcceptPlaceItem()
        {
            if (ActiveBuildObject)
            {
                // Runs FindRoot again at confirmation so rootPlaceItem and _dot match the current
                // aim.
                if (!FindRoot(ActiveBuildObject))
                {
                    AutoSingletonMonoBehaviour<TipsManager>.Instance.AddTip("Cant place here.", 3f, 0);
                    Debug.LogError("CANT PLACE HERE! NOTHING TO HIT");
                    return;
                }

                AnalyticsService.SendEvent("Builded", ActiveBuildObject.gameObject.name,
                    string.Empty);
                // Reports the inventory record id when placing from inventory, otherwise the
                // recipe's ResultId.
                _playerSignal?.Fire(EventConstants.Player.PLACE_ITEM, (_activeBuildRecord != null ? _activeBuildRecord.Id : _currentPivot.ResultId).ToString());
                var wb = ActiveBuildObject.GetComponentInChildren<GameWorkbench>();
                // The workbench payload is "type|level" of the first balance entry; type 2 at
                // level 1 gives "2|1".
                if (wb && wb.WbBalances.Length > 0) _craftSignal?.Fire(EventConstants.Craft.ADD_WORKBENCH, (int)wb.WbBalances[0].WorkbenchType + "|" + wb.WbBalances[0].Level, string.Empty);

                // With no snap target, a BuildData being placed is passed to NewElement as its own
                // root.
                rootPlaceItem = rootPlaceItem ? rootPlaceItem : ActiveBuildObject as BuildData;

                // Only a non-BuildData object without a dot is placed alone; everything else goes
                // through MatrixManager.
                if (_dot == null && !rootPlaceItem)
                {
                    ActiveBuildObject.Place(null, true);
                }
                else
                {
                    GALMEZA.Patterns.Singleton<MatrixManager>.Instance.NewElement(rootPlaceItem, ActiveBuildObject, _dot);

                    ActiveBuildObject.Place(null, false);
                }

                AudioEvent.Play(GALMEZA.Game.Person.PlayerStats.Instance.AudioSource);

                // Ends the Placing loop and, through the event, clears the markers.
                ActiveBuildObject = null;
            }

            //по блокам
            if (_currentPivot.ResultId != 0)
            {
                CraftRecord[] records = DataBaseManager.BalanceDataBase.GetRecords<CraftRecord, CraftRecord>(rec =>rec.RecepieId == _currentPivot.RecepieId);

                // The pivot is reset before BuildResources, which first calls Cancel; a set pivot
                // would make Cancel repeat DiscardResources with true for the resources just
                // spent.
                CraftPivot tempPivot = _currentPivot;

                _currentPivot = new CraftPivot();
                
                // Another copy starts only if one more craft's worth of resources remains.
                if (CraftManager.HasEnoughResources(records, 1))
                {
       
                    BuildResources(tempPivot);
                }
                else
                {
                    TurnOff();
                }
            }

            if (_activeBuildRecord != null)
            {
                // One item is used per placement; at zero the session ends.
                _activeBuildRecord.Count--;
                if (_activeBuildRecord.Count > 0)
                    Build(_activeBuildRecord);
                else
                {
                    TurnOff();
                }
            }
        }

        /// <summary>
        /// Ends a session without touching the recipe's resources, unlike Cancel; the preview goes
        /// back to the pool.
        /// </summary>
        public void TurnOff()
        {
            if (_placing == null)
                return;
            StopCoroutine(_placing);
            _placing = null;


            if (ActiveBuildObject != null)
            {
                AutoSingletonMonoBehaviour<SmartPool>.Instance.Despawn(ActiveBuildObject.gameObject);
            }

            _activeBuildRecord = null;
            ActiveBuildObject = null;
            _additiveRotation = Quaternion.identity;
        }

        /// <summary>
        /// Aborts a session: despawns the preview and, for a recipe, calls DiscardResources with
        /// true, as BuildResources does when spawning fails. It then clears all placement state,
        /// including rotation.
        /// </summary>
        public void Cancel()
        {
            if (_placing == null)
                return;
            StopCoroutine(_placing);
            _placing = null;


            if (ActiveBuildObject != null)
            {
                AutoSingletonMonoBehaviour<SmartPool>.Instance.Despawn(ActiveBuildObject.gameObject);
            }

            if (_currentPivot.ResultId != 0)
            {
                var records = DataBaseManager.BalanceDataBase.GetRecords<CraftRecord, CraftRecord>(rec =>
                    rec.RecepieId == _currentPivot.RecepieId);

                CraftManager.DiscardResources(records, 1, true);
                _currentPivot = new CraftPivot();
            }

            _activeBuildRecord = null;
            ActiveBuildObject = null;
            _additiveRotation = Quaternion.identity;
        }

        /// <summary>
        /// Accumulated Rotate steps, applied only when ConnectCheck snaps to a dot; reset by Cancel
        /// and TurnOff.
        /// </summary>
        Quaternion _additiveRotation = Quaternion.identity;

        public void Rotate()
        {
            if (ActiveBuildObject != null)
            {
                // Each call multiplies in the step configured for the object's BuildType; with a
                // 90° yaw step, two calls give 180°.
                var rotationStep = CarcassData.RotationSteps.FirstOrDefault(x => x.BuildType == ActiveBuildObject.BuildType);
                if (rotationStep == null)
                {
                    UnityEngine.Debug.Log("Cant Rotate This. No Data! ");
                    return;
                }

                _additiveRotation *= rotationStep.RotationStep;
            }
        }
    }
}
