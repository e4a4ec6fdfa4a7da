/*
 * Manages a pack of SmartAI creatures under one object. It keeps the active members, elects a
 * leader, spawns or revives members near its own position and persists their state. Each SmartAI
 * shares membership through its Group field, which AddMember and RemoveMember keep in step with
 * ActiveAIs. When enabled, the group subscribes to SaveController.OnSave to write member snapshots
 * and loads saved records at once, destroying members whose respawn time has not yet passed.
 */
using GALMEZA.Game.SaveLoadModule;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using GALMEZA.Game.DataBase;
using GALMEZA.Portable.Pool;
using GALMEZA.Reusable;
using GALMEZA.Reusable.Scriptable;
using GALMEZA.Portable.Singletons;
using System;
using System.Globalization;

namespace GALMEZA.Game.AI
{

    public class SmartAIGroup : MonoBehaviour {

        public int MaxActiveAIs = 3;
        public List<SmartAI> ActiveAIs = new List<SmartAI>();

        public GameObject[] possibleCreeps;
        [SerializeField]
        private GameObject _currentAI;
        /// <summary>
        /// Picks one of possibleCreeps through PeekRandom on first read and returns that same
        /// prefab afterwards.
        /// </summary>
        public GameObject CurrentAI { get {
                return _currentAI == null ? _currentAI = possibleCreeps.PeekRandom() : _currentAI;
            }
        }


        [SerializeField]
        private InstanceSave _instanceSave;
        [SerializeField]
        public InstanceSave InstanceSave { get { return _instanceSave; } }


        public RangedFloatValue PatrolDistanceFactor = new RangedFloatValue( 0f, 2f, 1f );
        

        private SmartAI _leaderAI;
        [SerializeField]
        private Transform _leader;
        /// <summary>
        /// Caches the SmartAI on the leader's transform. The cache is cleared whenever Leader is
        /// set, so it is looked up again.
        /// </summary>
        public SmartAI LeaderAI { get {
            if ( !_leaderAI && Leader ) _leaderAI = Leader.GetComponent<SmartAI>();
            return _leaderAI;
        } }

        /// <summary>
        /// Reading Leader with no leader starts an election, but the result can still be null when
        /// no member is hittable.
        /// </summary>
        public Transform Leader { get {
            if ( _leader == null)
            {
                ChooseLeader();
            }
            return _leader;
        }
            protected set
            {
                _leaderAI = null;
                _leader = value;
            }
        }
        /// <summary>
        /// Keeps a leader that is still active in the hierarchy; otherwise takes the first hittable
        /// member in list order. With no hittable member it clears _leaderAI but leaves _leader
        /// unchanged.
        /// </summary>
        public void ChooseLeader()
        {
            if ( _leader != null && _leader.gameObject.activeInHierarchy ) return;
            _leaderAI = ActiveAIs.FirstOrDefault(x => x.IsHitable);
            if (_leaderAI == null) return;
            _leader = _leaderAI.transform;
        }
        public void SetLeader ( Transform leader ) {
            _leaderAI = null;
            Leader = leader;
        }
        private void Awake ()
        {
            Init();
        }
        /// <summary>
        /// Without a serialized InstanceSave, the group logs a warning and skips the initial
        /// election. Leader still elects lazily when it is read.
        /// </summary>
        private void Init ()
        {
            if ( !_instanceSave )
            {
                Debug.LogWarning("Cant Spawn Creeps. No Instance SaveGameFiles.");
                return;
            }

            ChooseLeader();
        }


        /// <summary>
        /// Spawns or revives between 1 and MaxActiveAIs creatures. Integer Random.Range excludes
        /// its upper bound, hence the +1, so a MaxActiveAIs of 3 gives 1, 2 or 3. Indices already
        /// in ActiveAIs reuse that member with full health and its collider on; higher indices take
        /// a new instance from SmartPool.
        /// </summary>
        public void SpawnAi(GameObject prefab) {
            var count = UnityEngine.Random.Range(1, MaxActiveAIs+1);
            for ( var i = 0; i < count; i++)
            {
                if (prefab == null)
                {
                    Debug.LogWarning("Missing prefab");
                    continue;
                }
                
                var rndPos = transform.position;

                // Looks for a NavMesh point within 5 units of a random spot up to 2 units from the
                // group, in area mask 1. If none is found, the group's own position is used.
                if (NavMesh.SamplePosition(transform.position + UnityEngine.Random.insideUnitSphere *
                    2f, out var hit, 5f, 1))
                {
                    rndPos = hit.position;
                }

                if (i >= ActiveAIs.Count)
                {
                    var go = SmartPool.Instance.Spawn(prefab, rndPos, Quaternion.identity);
                    var ai = go.GetComponent<SmartAI>();
                    ai.transform.SetParent(transform);
                    // AddMember activates the new creature before its health is set to full.
                    AddMember(ai);
                    ai.Health.CurrentValue = ai.Health.MaxValue;
                    
                    
                }
                else
                {
                    ActiveAIs[i].SetActive(true);
                    ActiveAIs[i].Health.CurrentValue = ActiveAIs[i].Health.MaxValue;
                    ActiveAIs[i].Group = this;
                    ActiveAIs[i].RigidCollider.enabled = true;
                }


                
                
                
            }

            // Если появляется больше одного животного, то необходимо
            // располагать их близко друг к другу на NavMesh.
            foreach ( SmartAI ai in ActiveAIs ) {
                // Every member in ActiveAIs is moved, including any beyond this spawn's count that
                // were not revived above. A failed sample leaves that member where it was.
                if ( NavMesh.SamplePosition(transform.position + UnityEngine.Random.insideUnitSphere * 2f, out NavMeshHit hit, 5f, 1)) {
                    ai.transform.position = hit.position;
                } else {
                    Debug.LogWarning("NavMeshHit");
                }
            }
        }


        void LateUpdate ()
        {
            // Comparing with null also catches destroyed Unity objects, so members destroyed
            // elsewhere, such as in OnLoadHandler, are dropped here.
            ActiveAIs.RemoveAll( x => x == null );
            if ( !_leaderAI || !_leaderAI.gameObject.activeInHierarchy ) ChooseLeader();
        }
        /// <summary>
        /// A duplicate only triggers a warning and is still reactivated. The old group's
        /// RemoveMember must run before Group is set here, because it sets Group to null.
        /// </summary>
        public void AddMember ( SmartAI ai )
        {
            if ( !ActiveAIs.Contains( ai ) ) ActiveAIs.Add( ai );
            else Debug.LogWarning( "[SmartAIGroup] Try To Add Existing!" );
            ai.SetActive ( true );
            if ( ai.Group && ai.Group != this )
            {
                ai.Group.RemoveMember( ai );
            }
            ai.Group = this;
            ai.RigidCollider.enabled = true;
        }
        /// <summary>
        /// Clearing Leader through its setter also clears the cached LeaderAI, so the next read of
        /// Leader elects again.
        /// </summary>
        public void RemoveMember ( SmartAI ai )
        {
            ActiveAIs.Remove( ai );
            if ( _leader == ai.transform ) Leader = null;
            ai.Group = null;
        }
        public bool HasMember ( SmartAI ai )
        {
            if ( ai == null ) return false;
            return ActiveAIs.Contains( ai );
        }
        /// <summary>
        /// Loads as soon as the group is enabled, so saved respawn times are applied before the
        /// first frame.
        /// </summary>
        void OnEnable () {
            SaveController.OnSave += OnSaveHandler;
            OnLoadHandler( SaveController.GlobalSaveId );

        }

        void OnDisable () {
            SaveController.OnSave -= OnSaveHandler;
        }





        /// <summary>
        /// The save id is not used. Every current member is snapshotted and written in one call,
        /// matched to existing records by HandlerId.
        /// </summary>
        private void OnSaveHandler(int id)
        {
            if (!InstanceSave)
                return;

            var data = new List<SmartAISaveData>();
            foreach (var t in ActiveAIs)
            {
                var animalState = new SmartAISaveData(t);
                data.Add(animalState);
            }

            DataBaseManager.GameDataBase.AddRecords(data,
                (rec1, rec2) => rec1.HandlerId == rec2.HandlerId,
                (record, record1) => record = record1);

        }
        /// <summary>
        /// Takes records whose GroupInstanceId equals this group's HandlerId and matches each to a
        /// member by its InstanceSave HandlerId. A member whose respawn time is ahead of or equal
        /// to the game clock is destroyed. For example, respawn at 12:05 with the clock at 12:00
        /// compares below zero, so the member is destroyed; at 12:06 it stays.
        /// </summary>
        public void OnLoadHandler (int id)
        {
            if (InstanceSave == null)
                return;

            var recs = DataBaseManager.GameDataBase.GetRecords<SmartAISaveData, SmartAISaveData>(rec =>
                rec != null && rec.GroupInstanceId == InstanceSave.HandlerId);

            if (recs != null)
            {
                foreach (var t in recs)
                {
                    var animal = ActiveAIs.FirstOrDefault(x => x.InstanceSave.HandlerId == t.HandlerId);
                    if (animal && !string.IsNullOrEmpty(t.RespawnTime))
                    {
                        var respawnTime = DateTime.Parse(t.RespawnTime, CultureInfo.InvariantCulture);
                        if (DateTime.Compare(TimeManager.CurrentDateTime, respawnTime) <= 0)
                        {
                            // This is UnityEngine.Object.Destroy on the GameObject, not
                            // SmartAI.Destroy, so no save record or analytics event is produced
                            // here.
                            Destroy(animal.gameObject);
                        }
                    }
                }
            }
        }
    }
}
