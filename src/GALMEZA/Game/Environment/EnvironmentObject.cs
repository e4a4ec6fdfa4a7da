/*
 * Models a damageable world object such as a resource source. Its balance record is looked up by a
 * name derived from the GameObject, and that record sets health, defence, drop period and respawn
 * time. Damage goes through GetDamage, which reduces it by penetration against defence and builds
 * up player damage to trigger periodic drops. Once health reaches zero, GetDamage applies the
 * effector, reports analytics and calls Destroy. Destroy raises the static and local destruction
 * callbacks, saves respawn state and returns the object to the pool, optionally after a dissolve.
 * Start and Reset call Init so that Balance and health come from the record before damage arrives.
 */
using System;
using System.Linq;
using GALMEZA.Game.DataBase;
using GALMEZA.Game.Interact;
using GALMEZA.Game.Person.Attack;
using GALMEZA.Game.SaveLoadModule;
using GALMEZA.Game.Tips;
using GALMEZA.Interfaces.Survival;
using GALMEZA.Plugins.Splunk;
using GALMEZA.Portable.Pool;
using GALMEZA.Portable.Singletons;
using GALMEZA.Reusable;
using GALMEZA.Reusable.Scriptable;
using GALMEZA.Services.Analytics;
using UnityEngine;

namespace GALMEZA.Game.Environment
{
    [Serializable]
    public class EnvironmentObject : MonoBehaviour, IEnviromentObject, IHealth
    {
        private Collider _rigidCollider;

        public Collider RigidCollider {
            get {
                // Unity's overloaded null check is used here, so the search repeats on every
                // access until a non-trigger collider is found, and it includes inactive children.
                if (!_rigidCollider)
                {
                    _rigidCollider = GetComponentsInChildren<Collider>(true).FirstOrDefault(x => !x.isTrigger);
                }

                return _rigidCollider;
            }
        }

        /// <summary>
        /// Defaults to a 0–100 range at full health; InitBalance overwrites it with the balance
        /// record's MaxHealth when a record exists.
        /// </summary>
        [SerializeField] protected RangedFloatValue _health = new RangedFloatValue(0, 100, 100);

        public RangedFloatValue Health {
            get { return _health; }
            set { _health = value; }
        }

        public SourceBalance _balance;

        public SourceBalance Balance {
            get { return _balance; }
            private set { _balance = value; }
        }

        public virtual bool IsHitable {
            get { return Health.CurrentValue > 0; }
            private set { }
        }

        /// <summary>
        /// Raised with true from Start and with false from Destroy, so listeners can track which
        /// objects are live.
        /// </summary>
        public static Action<EnvironmentObject, bool> OnEnvironmentSetActive;

        [TooltipAttribute("Drop")]
        public string _sourceName;

        [SerializeField]
        private DropBase _drop;

        /// <summary>
        /// Player damage built up since the last drop; CheckForDrop uses it up in DropPeriod-sized
        /// steps.
        /// </summary>
        protected float _summaryDamage = 0;


        [SerializeField]
        private BaseEffector _effector;

        [HeaderAttribute("Get Damage")]
        [SerializeField]
        private SimpleAudioEvent _audioEvent;

        [SerializeField]
        protected AudioSource _audioSource;

        public static Action<GameObject> OnDestroyHandler;

        public Action OnDestroyHandlerLocal;


        public EnvironmentObject()
        {
        }

        public EnvironmentObject(BaseEffector effector)
        {
            _effector = effector;
        }

        /// <summary>
        /// Unity calls Reset when the component is added or reset in the editor; here respawn is
        /// initialized with -1 rather than the balance respawn time.
        /// </summary>
        private void Reset()
        {
            Init();
            if (RespawnModule)
            {
                RespawnModule.InitializeRespawn(-1f);
            }
        }

        public virtual void Start()
        {
            Init();
            if (RespawnModule)
            {
                // Restores this object's respawn state for the active save slot after Init has
                // copied RespawnTime from the balance.
                RespawnModule.Load(SaveController.GlobalSaveId);
            }
            if (OnEnvironmentSetActive != null)
            {
                OnEnvironmentSetActive(this, true);
            }
        }

        public void Init()
        {
            InitBalance();

            if (RespawnModule)
            {
                RespawnModule.RespawnTime = Balance.RespawnTime;
            }
            
            // Objects that start with no health get their drop initialized with the balance here,
            // because GetDamage returns early for them and never reaches the drop logic.
            if (!IsHitable)
            {
                Drop.Initialize(SourceName, true, Balance, null);
            }
        }

        [ContextMenu("Init + Respawn + Drop")]
        public void InitializeInEditor()
        {
            InitBalance();

            if (RespawnModule == null)
            {
                _respawnModule = gameObject.AddComponent<RespawnModule>();
            }

            RespawnModule.InitializeRespawn(Balance.RespawnTime);
            
            if (!IsHitable)
            {
                Drop.Initialize(SourceName, true, Balance, null);
            }
        }

        [ContextMenu("InitBalance")]
        public void InitBalance()
        {
            // Matches records on this object's derived name. A miss leaves health and Balance
            // unchanged, and the damage math later reads Balance.
            SourceBalance balance =
                DataBaseManager.BalanceDataBase.GetRecord<SourceBalance>(x => x.SourceName == SourceName);

            if (balance != null)
            {
                Health.SetValues(0, balance.MaxHealth, balance.MaxHealth);
                Balance = balance;
            }
            else
            {
                Debug.LogWarning("[EnvironmentObject] Balance Data not found: " + SourceName);
            }
        }

        [ContextMenu("Init Drop")]
        public void InitDrop()
        {
            Drop.Initialize(SourceName, true, null, null);
        }

        /// <summary>
        /// The hundreds part of armourPenetration is a base subtracted from both penetration and
        /// Defence, and the ratio of the remainders is the damage factor, clamped to 0–1. Example:
        /// penetration 250 and Defence 300 give base 200 and factor 50/100 = 0.5; with damage 40
        /// and absorption 5 the result is 0.5*40 − 5 = 15, clamped to 0..40. Penetration 200 gives
        /// factor 0. Defence from 200 up to the penetration clamps the factor to 1.
        /// </summary>
        public virtual float ReduceDamage(float damage, float armourPenetration)
        {
            // -1 skips defence and absorption entirely; GetDamage uses it as its default.
            if (armourPenetration == -1) //True Damage 
            {
                return damage;
            }

            if (armourPenetration == 0) //Zero Damage 
            {
                return 0f;
            }

            float alpha = Mathf.Floor(armourPenetration / 100f);
            float betta = alpha * 100f;
            float damageFactorPercent = armourPenetration == betta ? 0f : (armourPenetration - betta) / (Balance.Defence - betta);

            return Mathf.Clamp(Mathf.Clamp01(damageFactorPercent) * damage - Balance.DamageAbsorption, 0, damage);
        }

        /// <summary>
        /// Uses the same base split as ReduceDamage, but both remainders are scaled to hundredths
        /// and absorption is subtracted before the factor is applied. Example: penetration 250,
        /// Defence 300, damage 40 and absorption 5 give factor 0.5/1.0 = 0.5 and 0.5*(40 − 5) =
        /// 17.5.
        /// </summary>
        public virtual float SqrReduceDamage(float damage, float armourPenetration)
        {
            if (armourPenetration == -1)
            {
                return damage;
            }

            if (armourPenetration == 0)
            {
                return 0f;
            }

            float alpha = Mathf.Floor(armourPenetration / 100f);
            float betta = alpha * 100f;
            float senderPenetration = (armourPenetration - betta) / 100f;

            Debug.Log("Sender Penetration " + senderPenetration);
            float reciverPenetration = (Balance.Defence - betta) / 100f;
            Debug.Log("Reciver Penetration " + reciverPenetration);
            float penetrationFactor = senderPenetration / reciverPenetration;

            Debug.Log("Penetration Factor: " + penetrationFactor);

            return Mathf.Clamp(Mathf.Clamp01(penetrationFactor) * (damage - Balance.DamageAbsorption), 0, damage);
        }

        /// <summary>
        /// A stored name containing a space or '(' is discarded and rebuilt from the GameObject
        /// name up to its first space or '(', so "Tree (3)" becomes "Tree"; the result is cached in
        /// _sourceName.
        /// </summary>
        public string SourceName {
            get {
                if (!string.IsNullOrEmpty(_sourceName))
                    if (_sourceName.Contains(' ') || _sourceName.Contains('('))
                        _sourceName = null;
                if (string.IsNullOrEmpty(_sourceName))
                    _sourceName = gameObject.name.Split(' ', '(')[0];
                return _sourceName;
            }
        }


        [ContextMenu("Clear")]
        public void Clear()
        {
            // Clearing both fields makes SourceName derive the name again and makes Drop look up
            // its component again.
            _sourceName = string.Empty;
            _drop = null;
        }

        public DropBase Drop {
            get {
                if (_drop != null)
                {
                    return _drop;
                }

                // Resolved once: reuses the DropBase on this GameObject or adds one, then
                // initializes it with no name or balance. Later calls return the cached instance.
                _drop = GetComponent<DropBase>();
                if (_drop == null)
                {
                    _drop = gameObject.AddComponent<DropBase>();
                }
                _drop.Initialize(null, false, null, null);

                if (_drop.items == null)
                {
                    Debug.Log("Drop Not Found");
                }

                return _drop;
            }
        }

        /// <summary>
        /// Adds up damage, and each time the total reaches Balance.DropPeriod it spawns at most one
        /// drop at the hit point and keeps the remainder. Example: with DropPeriod 30, hits of 20
        /// and 20 give no drop and then one drop with 10 left over; a single hit of 70 drops once
        /// and leaves 40.
        /// </summary>
        public void CheckForDrop(Transform sender, float damage, Vector3 hitPoint)
        {
            if (SourceName == string.Empty)
            {
                return;
            }

            _summaryDamage += damage;

            if (_summaryDamage < Balance.DropPeriod)
            {
                return;
            }

            // With no sender, or when DropPeriod equals max health, no drop is spawned, but the
            // period is still subtracted.
            if (sender && Balance.DropPeriod != Health.MaxValue)
            {
                Drop.GetDrop(hitPoint);
            }

            _summaryDamage -= Balance.DropPeriod;
        }

        /// <summary>
        /// Damage is reduced before drop counting and the zero-damage tip. The sound plays even for
        /// zero damage. Death handling runs once, because later hits fail the IsHitable check.
        /// </summary>
        public virtual void GetDamage(float damage, float defensePenetration = -1, Transform sender = null,
            Vector3 hitPoint = new Vector3(), Collider hitCollider = null)
        {
            if (IsHitable == false)
            {
                return;
            }

            damage = ReduceDamage(damage, defensePenetration);

                // Drop counting, the quest attack signal and the tip apply only to hits whose
                // sender is the player's attack transform.
                if (PlayerAttack.Instance && sender == PlayerAttack.Instance.transform)
                {
                CheckForDrop(sender, damage, hitPoint);
                PlayerAttack.Instance.QuestAttackSignal?.Fire(EventConstants.Attack.ATTACK, Balance.Id.ToString(), PlayerAttack.Instance.EquipedWeapon.Id.ToString());
                    if (damage == 0)
                    {
                        TipsManager.Instance.AddTip("Oh. I cant damage it with this weapon.", 3f, 0);
                    }
                }

            if (_audioEvent)
            {
                _audioEvent.Play(AudioSource);
            }

            Health.CurrentValue -= damage;

            if (Health.CurrentValue > 0)
            {
                return;
            }

            IsHitable = false;

            if (_effector)
            {
                _effector.ApplyEffector(Health.Percents);
            }

            if (PlayerAttack.Instance && sender == PlayerAttack.Instance.transform)
            {
                // Only kills made by the player are reported to analytics.
                AnalyticsService.SendEvent("Game", "EnvironmentDestroy",
                    SourceName);
            }

            Destroy();
        }

        public BaseEffector Effector {
            get {
                if (_effector == null)
                {
                    _effector = GetComponent<BaseEffector>();
                }

                return _effector;
            }
        }

        public AudioSource AudioSource {
            get {
                if (_audioSource == null)
                {
                    _audioSource = GetComponent<AudioSource>();
                }

                if (_audioSource == null)
                {
                    _audioSource = gameObject.AddComponent<AudioSource>();
                }

                return _audioSource;
            }
        }


        /// <summary>
        /// Notifies listeners first, then saves respawn state, then despawns to the pool, waiting
        /// for the dissolve to finish when a DissolveEffector is present. It returns false in every
        /// case.
        /// </summary>
        public  virtual bool Destroy()
        {
            if (OnEnvironmentSetActive != null)
            {
                OnEnvironmentSetActive(this, false);
            }

            if (OnDestroyHandler != null)
            {
                OnDestroyHandler(gameObject);
            }

            if (OnDestroyHandlerLocal != null)
            {
                OnDestroyHandlerLocal();
            }

            // Without an initialized respawn module the destruction is not saved, and the missing
            // module is logged locally and reported to Splunk with the object and scene names.
            if (RespawnModule && RespawnModule.IsInited)
            {
                RespawnModule.Save(SaveController.GlobalSaveId);
            }
            else
            {
                Debug.LogWarning("[EnvironmentObject] No respawn module " + gameObject.name + " " +
                                 gameObject.scene.name);
                SplunkController.Instance.SendException("[EnvironmentObject] No respawn module " + gameObject.name +
                                                        " " + gameObject.scene.name, string.Empty);
            }

            if (Dissolver)
            {
                Dissolver.StartDisolve(() => { SmartPool.Instance.Despawn(gameObject); });
            }
            else
            {
                SmartPool.Instance.Despawn(gameObject);
            }

            return false;
        }

        public DissolveEffector _dissolver;

        public DissolveEffector Dissolver {
            get {
                if (_dissolver == null)
                {
                    _dissolver = GetComponent<DissolveEffector>();
                }

                return _dissolver;
            }
        }


        [HeaderAttribute("Respawn")]
        [SerializeField]
        private RespawnModule _respawnModule;

        /// <summary>
        /// Looked up lazily on this GameObject; only InitializeInEditor adds one when it is
        /// missing.
        /// </summary>
        private RespawnModule RespawnModule {
            get {
                if (_respawnModule == null)
                {
                    _respawnModule = GetComponent<RespawnModule>();
                }

                return _respawnModule;
            }
        }

        public float Invisibility = 0f;

        public void RespawnInit()
        {
        }
    }
}
