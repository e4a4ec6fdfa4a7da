/*
 * Holds the player's survival stats (health, hunger, thirst, energy), ticks them once per second
 * while IsStatsTick is set, applies eaten food, and saves and loads them. Every change is pushed
 * to UI listeners through UpdateBars, which raises one static event per stat along with a
 * low-value flag. Start raises OnPlayerStart for the registered Instance; the game-over handler
 * waits on that event before hooking into Health. ProgressStats replays the same per-tick drain
 * over a span of time and stops early when food or water turns critical.
 */
using System;
using GALMEZA.Game.DataBase;
using GALMEZA.Game.Environment;
using GALMEZA.Game.Person.Equip;
using GALMEZA.Game.SaveLoadModule;
using GALMEZA.Game.Tips;
using GALMEZA.Interfaces.Survival;
using GALMEZA.Reusable;
using GALMEZA.Portable.Singletons;
using UnityEngine;
using Zenject;
using SaveController = GALMEZA.Game.SaveLoadModule.SaveController;

namespace GALMEZA.Game.Person
{
    public class PlayerStats : EnvironmentObject, IWater, IEat, ISaveObject
    {
        public static PlayerStats Instance;
        [Inject] public PlayerSignal QuestSignal;

        public PlayerStaminaManager staminaManager;
        #region Player Stats
        /// <summary>
        /// Health gained per tick when neither hunger nor water is critical.
        /// </summary>
        private float baseHealthRegen = 0.3f;

        /// <summary>
        /// Per-tick deltas. With the default hunger of 900, hunger reaches zero after about 1080
        /// ticks; thirst at 350 lasts about 1260 ticks.
        /// </summary>
        private float baseHungerDrain = -0.8333333f;
        private float baseThristDrain = -0.2777778f;
        private float baseEnergyRegen = 0.0055555557f;
        [SerializeField] private RangedFloatValue _thirst = new RangedFloatValue(0, 1000, 1000);
        [SerializeField] private RangedFloatValue _hunger = new RangedFloatValue(0, 1000, 3000);
        [SerializeField] private RangedFloatValue _energy = new RangedFloatValue(0, 1000, 800);

        private readonly string[] _eatMsgs = { "Im so hungry" };
        private readonly string[] _waterMsgs = { "I need some water" };
        /// <summary>
        /// Starting at float.MinValue lets the first Update after ticking is enabled pass the
        /// one-second gate at once.
        /// </summary>
        private float _tickTime = float.MinValue;
        private float _tickRate = 1; //1s
        private float currentHealthRegen = 0;

        public RangedFloatValue Thirst
        {
            get { return _thirst; }
            set { _thirst = value; }
        }

        public RangedFloatValue Hunger
        {
            get { return _hunger; }
            set { _hunger = value; }
        }

        public RangedFloatValue Energy
        {
            get { return _energy; }
            set { _energy = value; }
        }


        /// <summary>
        /// While inside, the player cannot be hit, whatever the health.
        /// </summary>
        public bool IsInside = false;

        public override bool IsHitable
        {
            get { return Health.CurrentValue > 0 && !IsInside; }
        }

        /// <summary> setup start stats </summary>
        public void SetDefaultStats()
        {
            // Each call replaces the RangedFloatValue objects, and UpdateBars then hands the new
            // instances to listeners.
            Health = new RangedFloatValue(0, 600, 400);
            Energy = new RangedFloatValue(0, 100, 100);
            Thirst = new RangedFloatValue(0, 1500, 350);
            Hunger = new RangedFloatValue(0, 1500, 900);
            UpdateBars();
        }

        /// <summary>
        /// Differs from SetDefaultStats only in the third argument for Health (600 instead of 400)
        /// and Energy (30 instead of 100).
        /// </summary>
        public void SetNewGameStats()
        {
            Health = new RangedFloatValue(0, 600, 600);
            Energy = new RangedFloatValue(0, 100, 30);
            Thirst = new RangedFloatValue(0, 1500, 350);
            Hunger = new RangedFloatValue(0, 1500, 900);
            UpdateBars();
        }

        public void SetStats(float percents)
        {
            // Only raises: each of Health, Thirst and Hunger is lifted to percents when below it
            // and left alone otherwise; Energy is not touched.
            if (Health.Percents < percents)
                Health.Percents = percents;

            if (Thirst.Percents < percents)
                Thirst.Percents = percents;

            if (Hunger.Percents < percents)
                Hunger.Percents = percents;
            UpdateBars();
        }

        public void SetMaxStats()
        {
            Health.SetCurrentToMax();
            Thirst.SetCurrentToMax();
            Hunger.SetCurrentToMax();
            UpdateBars();
        }

        #endregion
        
        private void Awake()
        { 
            // The first PlayerStats to wake becomes Instance; later ones still run but never raise
            // OnPlayerStart.
            if (!Instance)
            {
                Instance = this;
            }
            SetDefaultStats();
        }
        
        public static event Action OnPlayerStart;
        public static void PlayerStart()
        {
            // Logs an error when nothing is subscribed.
            if (OnPlayerStart != null)
                OnPlayerStart();
            else
                Debug.LogError("playerStart == null");
        }

        public static event Action OnPlayerUpdate;
        public static void PlayerUpdate()
        {
            if (OnPlayerUpdate != null)
                OnPlayerUpdate();
        }

        public override bool Destroy()
        {
            if (Health.CurrentValue <= 0)
                return true;
            return false;
        }

        private void OnValidate()
        {
            UpdateBars();
        }

        public bool IsStatsTick = false;

        public const string PLAYER_STAT_KEY = "PLAYER_";

        private void Update()
        {
            // Raised every frame, and stamina is updated, even while stat ticks are off.
            PlayerUpdate();
            if (staminaManager != null)
            {
                staminaManager.UpdateStamina();
            }
            if (!IsStatsTick) return;
            // Gates the stat update to one tick per _tickRate seconds of Time.time.
            if (_tickTime + _tickRate > Time.time)
                return;
            _tickTime = Time.time;

            // Worked cases: with no critical stat, health changes by +0.3 per tick. Hunger
            // critical alone gives min(0.3, 0) - 1 = -1. Water critical alone gives min(0.3 - 1,
            // 0.3) = -0.7. Both give min(-1 - 1, 0.3) = -2.
            currentHealthRegen = baseHealthRegen;
            Hunger.CurrentValue += baseHungerDrain;
            Thirst.CurrentValue += baseThristDrain;
            Energy.CurrentValue += baseEnergyRegen;

            if (IsCriticalHunger())
            {
                // Critical hunger cancels any positive regeneration before subtracting one.
                currentHealthRegen = Mathf.Min(currentHealthRegen, 0);
                currentHealthRegen--;
            }

            if (IsCriticalWater())
            {
                currentHealthRegen = Mathf.Min(currentHealthRegen - 1, baseHealthRegen);
            }

            Health.CurrentValue += currentHealthRegen;
            UpdateBars();
        }

        /// <summary>
        /// Returns how many seconds of simulated time passed. The loop runs once per started tick,
        /// so time 2.5 runs ticks 0, 1 and 2. On critical hunger or water it returns t * _tickRate,
        /// the seconds fully completed before that tick, without applying that tick's health
        /// change. Otherwise it applies every tick, refreshes the bars and returns time unchanged.
        /// </summary>
        public float ProgressStats(float time)
        {
            for (int t = 0; t < time / _tickRate; t++)
            {
                currentHealthRegen = baseHealthRegen;
                Hunger.CurrentValue += baseHungerDrain;
                Thirst.CurrentValue += baseThristDrain;
                Energy.CurrentValue += baseEnergyRegen;

                if (IsCriticalHunger())
                {
                    return t * _tickRate;
                }

                if (IsCriticalWater())
                {
                    AutoSingletonMonoBehaviour<TipsManager>.Instance.AddTip(_waterMsgs[0], 3f, 0);
                    return t * _tickRate;
                }

                Health.CurrentValue += currentHealthRegen;
            }

            UpdateBars();

            return time;
        }

        public override void Start()
        {
            Balance.FoodChain = 25;

            if (Instance == this)
            {
                PlayerStart();
            }
            // Ticks are enabled here for every instance; the game-over code turns them off while
            // the player is dead.
            IsStatsTick = true;
            if (OnEnvironmentSetActive != null)
            {
                // The inherited environment activation event is raised only when it has
                // subscribers.
                OnEnvironmentSetActive(this, true);
            }
        }

        public void LoadWaterValue(int waterLevel)
        {
            // Sets thirst directly and does not refresh the bars.
            Thirst.CurrentValue = waterLevel;
        }

        #region Events

        public void OnEnable()
        {
            ContextMenuUIController.OnEat += Eat;
            SaveController.OnLoad += OnLoadHandler;
            SaveController.OnSave += OnSaveHandler;
        }

        public void OnDisable()
        {
            ContextMenuUIController.OnEat -= Eat;
            SaveController.OnLoad -= OnLoadHandler;
            SaveController.OnSave -= OnSaveHandler;
        }

        public void OnSaveHandler(int id)
        {
            SaveController.WriteKey(PLAYER_STAT_KEY + "Health", Health.CurrentValue, id);

            SaveController.WriteKey(PLAYER_STAT_KEY + "Eat", Hunger.CurrentValue, id);
            SaveController.WriteKey(PLAYER_STAT_KEY + "Water", Thirst.CurrentValue, id);
            SaveController.WriteKey(PLAYER_STAT_KEY + "Energy", Energy.CurrentValue, id);

            // The save time is stored with the stats, so loading can grant energy for time spent
            // away.
            SaveController.WriteKey(PLAYER_STAT_KEY + "EnergyTime", TimeManager.CurrentDateTime, id);
        }

        public void OnLoadHandler(int id)
        {
            Health.CurrentValue = SaveController.GetKey<float>(PLAYER_STAT_KEY + "Health", id);
            Hunger.CurrentValue = SaveController.GetKey<float>(PLAYER_STAT_KEY + "Eat", id);
            Energy.CurrentValue = SaveController.GetKey<float>(PLAYER_STAT_KEY + "Energy", id);
            Thirst.CurrentValue = SaveController.GetKey<float>(PLAYER_STAT_KEY + "Water", id);

            DateTime old = SaveController.GetKey<DateTime>(PLAYER_STAT_KEY + "EnergyTime", id);
            // A default DateTime skips the offline energy bonus.
            if (old != new DateTime())
            {
                var dif = TimeManager.CurrentDateTime - old;
                // One energy point per full 300 seconds away: 1000 seconds adds (int)(1000 / 300)
                // = 3, and 300 seconds or less adds nothing.
                if (dif.TotalSeconds > 300)
                {
                    Energy.CurrentValue += (int) (dif.TotalSeconds / 300);
                }
            }
            // Zero health after loading is treated as a broken save and replaced by default stats.
            if (Health.CurrentValue == 0)
            {
                Debug.LogError("[PlayerStats] BROKEN SAVE FILE " + id);
                SetDefaultStats();
            }
            UpdateBars();
        }

        private void Eat(InventoryRecord record)
        {
            // Looks up the Food record by the inventory record's Id; an unknown id logs an error
            // and consumes nothing.
            Food food = DataBaseManager.BalanceDataBase.GetUltimateRecord<Food, UltimateData>(record.Id, x => x.Id == record.Id);
            if (food == null)
            {
                Debug.LogError("Food is null.");
                return;
            }
            Hunger.CurrentValue += food.FoodRegen;
            Thirst.CurrentValue += food.WaterRegen;
            Health.CurrentValue += food.HealthRegen;
            Energy.CurrentValue += food.EnergyRegen;
            // One unit of the inventory record is used per call.
            record.Count--;
            UpdateBars();
        }

        public override float ReduceDamage(float damage, float armourPenetration)
        {
            // Damage reduction is handed entirely to the equipment manager.
            return PlayerEquipManager.Instance.CalculateDamage(damage, armourPenetration);
        }

        public override void GetDamage(float damage, float defensePenetration = -1, Transform sender = null, Vector3 hitPoint = new Vector3(),
            Collider hitCollider = null)
        {
            // Base damage handling runs first, then the equipment receives the same damage, then
            // OnGotDamage reports Health.
            base.GetDamage(damage, defensePenetration, sender, hitPoint, hitCollider);
            PlayerEquipManager.Instance.ReduceDamage(damage, defensePenetration);
            if (OnGotDamage != null)
                OnGotDamage.Invoke(Health);
        }

        public static event Action<RangedFloatValue> OnGotDamage;

        public static event Action<RangedFloatValue, bool> OnHealthChange;
        public static event Action<RangedFloatValue, bool> OnHungerChange;
        public static event Action<RangedFloatValue, bool> OnThirstChange;
        public static event Action<RangedFloatValue, bool> OnEnergyChange;

        #endregion

        public void UpdateUI()
        {
            UpdateBars();
        }

        private void UpdateBars()
        {
            if (OnHealthChange != null)
                OnHealthChange(Health, IsLowHealth());
            if (OnHungerChange != null)
                OnHungerChange(Hunger, IsLowHunger());
            if (OnThirstChange != null)
                OnThirstChange(Thirst, IsLowWater());
            // Energy is always reported with a false low flag.
            if (OnEnergyChange != null)
                OnEnergyChange(Energy, false);
        }

        public bool IsCriticalHealth()
        {
            // The analytics event is sent only when the 20 percent state flips, not on every call.
            if (_lastCriticalHealth != (Health.Percents <= 0.2f))
            {
                _lastCriticalHealth = (Health.Percents <= 0.2f);
                Services.Analytics.AnalyticsService.SendEvent("Player", "IsCriticalHealth", _lastCriticalHealth.ToString());
            }
            return Health.CurrentValue <= Health.MaxValue * 0.2f;
        }

        private bool _lastCriticalHealth;

        public bool IsCriticalHunger()
        {
            // Tracks whether hunger is exactly zero. The tip and the analytics event fire on every
            // change of that state, in both directions, and the cached state is returned.
            if (_lastCriticalFood != (Hunger.CurrentValue == 0))
            {
                _lastCriticalFood = (Hunger.CurrentValue == 0);
                AutoSingletonMonoBehaviour<TipsManager>.Instance.AddTip(_eatMsgs[0], 5f, 0);
                Services.Analytics.AnalyticsService.SendEvent("Player", "IsCriticalFood", _lastCriticalFood.ToString());
            }
            return _lastCriticalFood;
        }

        public bool IsLowHunger()
        {
            // Example: with a maximum of 1500, hunger counts as low at 225 or less.
            return Hunger.CurrentValue <= Hunger.MaxValue * 0.15f;
        }

        public bool IsLowHealth()
        {
            // Low at 30 percent of the maximum, e.g. 180 of 600.
            return Health.CurrentValue <= Health.MaxValue * 0.3f;
        }

        private bool _lastCriticalFood;

        public bool IsCriticalWater()
        {
            // As in the hunger check, the tip and the analytics event fire whenever thirst reaches
            // or leaves exactly zero.
            if (_lastCriticalWater != (Thirst.CurrentValue == 0))
            {
                _lastCriticalWater = (Thirst.CurrentValue == 0);
                AutoSingletonMonoBehaviour<TipsManager>.Instance.AddTip(_waterMsgs[0], 5f, 0);
                Services.Analytics.AnalyticsService.SendEvent("Player", "IsCriticalWater", _lastCriticalWater.ToString());
            }
            return Thirst.CurrentValue <= Thirst.CurrentValue * 0.1f;
        }

        public bool IsLowWater()
        {
            // Low at 10 percent of the maximum, e.g. 150 of 1500.
            return Thirst.CurrentValue <= Thirst.MaxValue * 0.1f;
        }

        private bool _lastCriticalWater;
    }
}
