/*
 * Drives one creature. Once started, the component switches on its target module, movement module
 * and first child, and initializes its behaviour. From then on it ticks that behaviour's state
 * machine every frame while Data is set. Whether it acts alone, as a group member or as the leader
 * is read from Group and that group's Leader. Combat checks compare this creature's Data and
 * Balance with a target's damage reduction and food-chain rank. Incoming damage registers the
 * sender as an enemy and slows the creature. Destroy writes a save record with a respawn time,
 * leaves the group and sends an analytics event. SmartAIData holds one species' numbers from the
 * AnimalBalance table.
 */
using System;
using System.Globalization;
using GALMEZA.Game.SaveLoadModule;
using UnityEngine;
using GALMEZA.Services.Analytics;
using GALMEZA.Game.AI.Tame;
using GALMEZA.Game.Environment;
using GALMEZA.Game.DataBase;
using GALMEZA.Patterns;
using GALMEZA.Reusable.Scriptable;
using UnityEngine.AI;

namespace GALMEZA.Game.AI
{
    [RequireComponent(typeof(Animator))]
    [RequireComponent(typeof(NavMeshAgent))]
    public class SmartAI : EnvironmentObject
    {
        #region Animation
        private Animator _animator;
        /// <summary>
        /// Looks up the Animator on this object or its children the first time it is read. The
        /// setter lets other code supply one directly.
        /// </summary>
        public Animator   Animator { get { return _animator ?? (_animator = gameObject.GetComponentInChildren<Animator>());} set{_animator=value;} }
        #endregion
        
        private Transform _selfTransform;
        /// <summary>
        /// Caches the component's own transform on first read, so later reads return the stored
        /// reference.
        /// </summary>
        public Transform SelfTransform { get { return _selfTransform==null ? _selfTransform= transform : _selfTransform; } set { _selfTransform = value; } }
      
        [SerializeField]
        public SimpleAudioEvent AttackSounds;
        
        [Header("Group")]
        public SmartAIGroup Group;
        
        public enum SmartAiState{ Undefined, Single, GroupPart, GroupLeader}
        
        [SerializeField]
        private SmartAiState _state;
        /// <summary>
        /// Recomputes the state on every read and stores it in the serialized _state, so the
        /// inspector shows the last value read. Order matters: any assigned Group rules out Single,
        /// and the leader comparison then separates GroupPart from GroupLeader.
        /// </summary>
        public SmartAiState State { 
            get
            {
                if (IsSingleBehavior()) return _state = SmartAiState.Single;
                if (IsGroupPart()) return _state = SmartAiState.GroupPart;
                if (IsGroupLeader()) return _state = SmartAiState.GroupLeader;
                return _state = SmartAiState.Undefined;
            } 
        }
        
        /// <summary>
        /// True when there is no group, or when the group's current Leader is this creature.
        /// Reading Leader may start the group's leader election.
        /// </summary>
        public bool IsSingleOrLeader()
        {
            if (Group) return Group.Leader == transform;
            return true;
        }
        public bool IsSingleBehavior()
        {
            if (Group) return false;
            return true;
        }
        
        public bool IsGroupPart()
        {
            return Group && Group.Leader != transform;
        }
        public bool IsGroupLeader()
        {
            return CompareLeader(transform);
        }
        
        /// <summary>
        /// The parameter hides the component's own transform, so this tests the given transform
        /// against the group leader. It is false whenever no group is assigned.
        /// </summary>
        public bool CompareLeader(Transform transform){
            if (Group) return Group.Leader == transform;
            return false;
        }
        
        [Header("Data")] 
        public SmartAIData Data;
        
        [Header("Move")]
        public SmartAIMove Move;

        [Header("Tame")]
        public SmartAITame _smartAiTame;
        /// <summary>
        /// When the serialized field is empty, falls back to a SmartAITame component on the same
        /// object and caches what it finds, which may be null.
        /// </summary>
        public SmartAITame SmartAiTame { get {
            if (_smartAiTame == null)
            {
                _smartAiTame = GetComponent<SmartAITame>();
            }

            return _smartAiTame;
        }
            set { _smartAiTame = value; }
        }

        [Header("Behaviour")]
        public SmartAIBehaviourBase _Behaviour;
        
        [Header("InstanceSave")] [SerializeField]
        private InstanceSave _instanceSave;
        [SerializeField]
        public InstanceSave InstanceSave { get{
                if (_instanceSave==null)
                {
                    _instanceSave = GetComponent<InstanceSave>();
                }

                if (_instanceSave == null)
                {
                    _instanceSave = gameObject.AddComponent<InstanceSave>();
                }

                return _instanceSave;
            } }
        
        
        [Header("Target")]
        public SmartAITargetModule Target;
        
        
        /// <summary>
        /// Null when no target module is assigned, so callers can test the result without checking
        /// Target first.
        /// </summary>
        public EnvironmentObject TargetObject => (Target) ? Target.TargetObject : null;
        
        #region Editor
        [ContextMenu("Initialize SaveGameFiles")]
        public void Reset()
        {
            InstanceSave.InitializeEditor();
        }
        #endregion
        
        /// <summary>
        /// Activation and behaviour initialization happen before Init runs and before
        /// OnEnvironmentSetActive listeners are told this object is active.
        /// </summary>
        public override void Start()
        {
            SetActive(true);
            Init();
            OnEnvironmentSetActive?.Invoke(this, true);
        }
        
        /// <summary>
        /// Switches the target module, the first child object and the movement module together, and
        /// clears _summaryDamage. Setting enabled also stops or resumes Update, so an inactive
        /// creature's state machine does not tick. Target and Move must be assigned, since both are
        /// called without null checks. The behaviour is initialized only on activation.
        /// </summary>
        public void SetActive (bool state){
            
            Target.SetActive(state);
            if (transform.childCount > 0) transform.GetChild(0).gameObject.SetActive(state);
            Move.SetActive(state);
            _summaryDamage = 0f;
            enabled = state;

            if (state && _Behaviour)
            {
                _Behaviour.Initialize(this);
            }
        }
        private void Update () {
            // Without Data the behaviour state machine is not ticked at all.
            if (Data==null) return;
            if (_Behaviour) _Behaviour.UpdateStateMachine();
        }
        /// <summary>
        /// Extra reach is this agent's NavMesh radius plus the opponent's radius when the target is
        /// another SmartAI. For example, radii 0.5 and 0.7 give 1.2, while any other target adds 0.
        /// Target must be assigned.
        /// </summary>
        public float AttackDistanceBonus {
            get {
                var opponent = Target.TargetObject as SmartAI;
                return ( Move.NavAgent.radius
                         + ( opponent ? opponent.Move.NavAgent.radius : 0f ) );
            }
        }
        /// <summary>
        /// Checks in order: a hittable target exists, Data is set with positive DamageScores, the
        /// target's ReduceDamage does not cut that damage to zero, and this creature's FoodChain is
        /// not above the target's. Any failing check returns false.
        /// </summary>
        public bool ShouldAttack() {
            if (!Target || !Target.TargetObject) return false;
            
            if (!Target.TargetObject.IsHitable) return false;
            if (Data==null) return false;
            if (Data.DamageScores <= 0) return false;
         
            if (Target.TargetObject.ReduceDamage(Data.DamageScores, 
                Data.DefensePenetration) == 0)
            {
                if (DebugFoodChain)
                {
                    Debug.Log("ReduceDamage == 0 " + Target.TargetObject.gameObject);
                }

                return false;
            } 
            
            // Only a strictly higher own FoodChain rejects the target. With FoodChain 2 against a
            // target of 3 or 2 this passes; against a target of 1 it fails.
            if (Balance.FoodChain  > Target.TargetObject.Balance.FoodChain) {
                if (DebugFoodChain)
                {
                    Debug.Log("Balance.FoodChain <= envObject.Balance.FoodChain" + 
                              Balance.FoodChain + " " + Target.TargetObject.Balance.FoodChain + 
                              " " + Target.TargetObject.SourceName);
                }
                
                return false;
            }
            return true;
        }
        
        /// <summary>
        /// Applies the same checks as ShouldAttack to any object, except that a missing or
        /// non-hittable object counts as weaker and returns true.
        /// </summary>
        public bool IsPowerGreater(EnvironmentObject eo)
        {
            if (!eo || !eo.IsHitable) return true;
            if (Data==null) return false;
            if (Data.DamageScores <= 0) return false;
            
            if (eo.ReduceDamage(Data.DamageScores, 
                    Data.DefensePenetration) == 0)
            {
                if (DebugFoodChain)
                {
                    Debug.Log("ReduceDamage == 0 " + eo.gameObject);
                }
                return false;
            } 
            
            if (Balance.FoodChain  > eo.Balance.FoodChain) {
                if (DebugFoodChain)
                {
                    Debug.Log("Balance.FoodChain <= envObject.Balance.FoodChain" + 
                              Balance.FoodChain + " " + eo.Balance.FoodChain + 
                              " " + eo.SourceName);
                }
                return false;
            }
            return true;
        }
        
        public override void GetDamage(float damage, float defensePenetration,
            Transform sender = null, Vector3 hitPoint = new Vector3(), Collider hitCollider=null)
        {
            // Damage goes through the base class first. The sender's EnvironmentObject is then
            // added to the target module's enemies, so the attacker becomes a known enemy.
            base.GetDamage(damage, defensePenetration, sender, hitPoint, hitCollider);

            if (sender && Target)
            {
                Target.AddEnemyByDamage(sender.GetComponent<EnvironmentObject>());
            }
            else
            {
                Debug.LogWarning("[SmartAI] !sender || !Target");
            }

            // The slow factor comes from the hit's share of maximum health. For example, 25 damage
            // against a MaxValue of 100 passes 0.75, and a hit of MaxValue or more passes 0 or
            // less.
            Move.Slow( 1f - damage / Health.MaxValue );
        }
        
        /// <summary>
        /// Does not call the base Destroy. It records the creature in the game database, detaches
        /// it from its group, reports the event and returns true.
        /// </summary>
        public override bool Destroy()
        {
            if (InstanceSave)
            {
                var animalState = new SmartAISaveData(this);
                // Respawn time is the current game time plus Balance.RespawnTime seconds. It is
                // stored as an invariant-culture string, so SmartAIGroup.OnLoadHandler parses it
                // back the same way on any device locale.
                animalState.RespawnTime = TimeManager.CurrentDateTime.AddSeconds(Balance.RespawnTime).ToString(CultureInfo.InvariantCulture);
                // The predicate matches an existing record by HandlerId, the key shared with
                // InstanceSaveData.
                DataBaseManager.GameDataBase.AddRecord(animalState,
                    rec1 => rec1.HandlerId == animalState.HandlerId,
                    (record, record1) => record=record1);
            }

            // Leaving the group clears the group's leader slot if this creature led it, so the
            // group elects another leader.
            if (Group)
            {
                Group.RemoveMember(this);
            }
            
            AnalyticsService.SendEvent("Game", "EnvironmentDestroy", SourceName);
            
            return true;
        }
        
      

        /// <summary>
        /// Turns on the Debug.Log output in ShouldAttack and IsPowerGreater that shows why a target
        /// was rejected.
        /// </summary>
        public bool DebugFoodChain;
    }

    /// <summary>
    /// Holds one creature species' balance row; the Table attribute maps the class to the
    /// AnimalBalance table. The serialized private fields behind most properties also let these
    /// values be edited in the inspector.
    /// </summary>
    [Serializable]
    [SQLite4Unity3d.Table("AnimalBalance")]
    public class SmartAIData
    {

        public string Name { get; set; }

        public int HealthRegeneration { get; set; }
        
        [SerializeField]
        private int _hunger;
        public int Hunger { get { return _hunger; } set { _hunger = value; } }

        /// <summary>
        /// Ускорение, которое животные приобретают на протяжении всей игры за счет фиксации
        /// в базе данных времени спавна (SpawnTime).
        /// </summary>
        public float SpeedAcceleration { get; set; }
        
        /// <summary>
        /// Кол-во очков урона, которое получает игрок в случае полного отсутствия защиты от урона.
        /// Значения ресурса DamageScores для каждого животного зафиксированы в базе данных.
        /// </summary>
        [SerializeField]
        private int _damageScores;
        public int DamageScores { get { return _damageScores; } set { _damageScores = value; } }

        /// <summary>
        /// Пробивает часть брони + увеличивает наносимый урон в случае полного
        /// отсутствия защиты от урона (т.н. "заряд оружия").
        /// Значения ресурса DefensePenetration для каждого животного
        /// зафиксированы в базе данных.
        /// </summary>
        [SerializeField]
        private float _defensePenetration;
        public float DefensePenetration { get { return _defensePenetration; } set { _defensePenetration = value; } }

        /// <summary>
        /// Скорость атаки животного (частота, с которой оно наносит урон целе).
        /// Значения ресурса AttackRate для каждого животного содержатся в базе данных.
        /// </summary>
        [SerializeField]
        private float _attackRate;
        public float AttackRate { get { return _attackRate; } set { _attackRate = value; } }

        /// <summary>
        /// Дистанция, с которой животное осуществляет атаку.
        /// Значения ресурса AttackDistance для каждого животного
        /// содержатся в базе данных.
        /// </summary>
        [SerializeField]
        private float _attackDistance;
        public float AttackDistance { get { return _attackDistance; } set { _attackDistance = value; } }

        /// <summary>
        /// ReactionRadius – дистанция, с которой животное определяет игрока и запускает
        /// метод атаки.
        /// </summary>
        [SerializeField]
        private float _reactionRadius;
        public float ReactionRadius { get { return _reactionRadius; } set { _reactionRadius = value; } }

        /// <summary>
        /// Скорость спринта животного
        /// </summary>
        [SerializeField]
        private float _runSpeed;
        public float RunSpeed { get { return _runSpeed; } set { _runSpeed = value; } }

        /// <summary>
        /// Скорость ходьбы животного
        /// </summary>
        [SerializeField]
        private float _walkSpeed;
        public float WalkSpeed { get { return _walkSpeed; } set { _walkSpeed = value; } }

        /// <summary>
        /// Дистанция патруля.
        /// Задает точку, в которой животное начинает или заканчивает патрулирование.
        /// </summary>
        [SerializeField]
        private float _patrolRadius;

        public float PatrolRadius
        {
            get { return _patrolRadius; }
            set { _patrolRadius = value; }
        }
        
        /// <summary>
        /// Дистанция на которой патрулируют SubAi-составляющие группы
        /// </summary>
        [SerializeField]
        private float _groupPatrolRadius;
        public float GroupPatrolRadius { get { return _groupPatrolRadius; } set { _groupPatrolRadius = value; } }

        /// <summary>
        /// Временной сдвиг (в секундах), позволяющий зафиксировать время следующего возрождения
        /// (респауна) существа после того, как АИ умрет.
        /// </summary>
        [SerializeField]
        private float _respawnTime;
        /// <summary>
        /// Exposed under the name SpawnTime over the _respawnTime field.
        /// </summary>
        public float SpawnTime { get { return _respawnTime; } set { _respawnTime = value; } }
    }
}
