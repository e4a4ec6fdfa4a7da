/*
 * Holds the taming side of a SmartAI: tame and hunger ranges, a derived tamed flag, and an item
 * receiver that accepts AnimalFeed while the animal is untamed. Handing it an accepted item calls
 * ItemMoved, which runs Tame and fires the TAME quest signal. Tame spawns the status canvas once,
 * raises OnTameThis so SmartAITameManager refills the animal and adds it to its group, and moves
 * the object to the Interactable layer. The animal counts as tamed only while its group leader is
 * the PlayerAttack singleton's transform. Once the canvas exists, Update drains hunger, warns when
 * it runs low, starves health at zero and mirrors both to the canvas.
 */
using System;
using System.Linq;
using GALMEZA.Game.DataBase;
using GALMEZA.Game.Farm.UI;
using GALMEZA.Game.Person;
using GALMEZA.Game.Person.Attack;
using GALMEZA.Game.Tips;
using GALMEZA.Patterns;
using GALMEZA.Portable.Pool;
using GALMEZA.Portable.Singletons;
using GALMEZA.Reusable;
using GALMEZA.Services.Analytics;
using UnityEngine;
using UnityEngine.SceneManagement;
using ContextMenu = UnityEngine.ContextMenu;
using HeaderAttribute = UnityEngine.HeaderAttribute;

namespace GALMEZA.Game.AI.Tame
{
    [RequireComponent(typeof(SmartAI))]
    public class SmartAITame : MonoBehaviour, IGameItemReciver
    {

        [Header("Tame")]
        public SmartAI _entity;

        public const string HUNGER_WARNING = "Your animal {0} is hungry";

        public GameObject _TameCanvasGameObject;
        public SmartAITameUIController _tameUIController;

        public RangedFloatValue TameValue = new RangedFloatValue(0, 100f, 100f);
        public RangedFloatValue Hunger = new RangedFloatValue(0, 100f, 100f);

        public SmartAI Entity
        {
            get => _entity ? _entity : _entity = GetComponent<SmartAI>();
            set => _entity = value;
        }

        public static event Action<SmartAITame> OnTameThis;

        public RangedFloatValue Health => Entity.Health;

        /// <summary>
        /// The first name doubles as the default icon, and CheckName accepts only listed names.
        /// </summary>
        public string[] PossibleNames = new string[] { "AnimalFeed" };

        public void Tame()
        {
            // The canvas is spawned only once; later calls, such as when a saved animal is
            // reloaded, reuse it but still raise the event.
            if(_tameUIController == null)
            {
                _TameCanvasGameObject = AutoSingletonMonoBehaviour<SmartPool>.Instance.Spawn("TameCanvas");
                SceneManager.MoveGameObjectToScene(_TameCanvasGameObject, gameObject.scene);
                _TameCanvasGameObject.transform.SetParent(transform);
                _TameCanvasGameObject.transform.localPosition = Vector3.zero;
                _TameCanvasGameObject.transform.localRotation = Quaternion.identity;
                _TameCanvasGameObject.transform.localScale = Vector3.one;

                _tameUIController = _TameCanvasGameObject.GetComponent<SmartAITameUIController>();
            }


            OnTameThis?.Invoke(this);
            gameObject.SetLayerRecursive((int)Layers.PhysicLayers.Interactable);
        }

        public bool IsTamed =>
            Entity.Group &&
            Entity.Group.Leader == SingletonMonoBehaviour<PlayerAttack>.Instance.transform;

        public bool IsDead =>
            Health.Percents <= 0;

        private void Reset()
        {
            Init();
        }

        private void Start()
        {
            Entity.InitBalance();
        }

        public void UpdateHunger()
        {
            if(IsTamed && !IsDead)
            {
                // Hunger drops one unit per second of frame time, so a maximum of 100 empties in
                // 100 seconds.
                Hunger.CurrentValue -= Time.deltaTime;
            }

            if(IsHungerCritical && !IsDead)
            {
                // This runs every frame while hunger is critical, but TipsManager ignores a
                // message already queued, so the warning is re-added only after each 3-second tip
                // expires.
                AutoSingletonMonoBehaviour<TipsManager>.Instance.AddTip(string.Format(HUNGER_WARNING, Entity.Balance.DisplayName), 3, 0);
            }

            // Starvation costs half a unit of health per second and does not depend on tame state.
            if(Hunger.Percents <= 0)
            {
                Health.CurrentValue -= Time.deltaTime/2;
            }
        }

        public bool IsHungerCritical => Hunger.Percents < .15;

        private void Update()
        {
            // Animals that never went through Tame have no canvas, so their hunger never drains
            // here.
            if (!_tameUIController) return;
            UpdateHunger();
            _tameUIController.SetHealth(Health.Percents);
            _tameUIController.SetHunger(Hunger.Percents);
        }

        [ContextMenu("Initialize")]
        public void Init()
        {
            // The tame maximum comes from balance MaxHealth and the hunger maximum from data
            // Hunger.
            Init(GetComponent<SmartAI>(), (float)Entity.Balance.MaxHealth, (float)Entity.Data.Hunger);
        }

        [ContextMenu("Initialize Tame States")]
        public void InitStates()
        {
            var tameState = GetComponent<TameState>();
            if (tameState == null) tameState = gameObject.AddComponent<TameState>();
            tameState.Entity = this;
            
            var feedTameState = GetComponent<FeedTameState>();
            if (feedTameState == null) feedTameState = gameObject.AddComponent<FeedTameState>();
            feedTameState.Entity = this;
            
            var orderStayTameState = GetComponent<OrderStayTameState>();
            if (orderStayTameState == null) orderStayTameState = gameObject.AddComponent<OrderStayTameState>();
            orderStayTameState.Entity = this;
            
            var orderDefaultTameState = GetComponent<OrderDefaultTameState>();
            if (orderDefaultTameState == null) orderDefaultTameState = gameObject.AddComponent<OrderDefaultTameState>();
            orderDefaultTameState.Entity = this;
        }


        public void Init(SmartAI Entity, float MaxTame = 100f, float MaxHunger = 100f)
        {
            this.Entity = Entity;
            TameValue = new RangedFloatValue(0, MaxTame, MaxTame);
            Hunger = new RangedFloatValue(0, MaxHunger, MaxHunger);
        }

        public string DefautIconName()
        {
            return PossibleNames.FirstOrDefault();
        }

        public bool CheckName(string itemName)
        {
            return  PossibleNames.Contains(itemName);
        }

        public void ItemMoved()
        {
            Tame();
            PlayerStats.Instance.QuestSignal?.Fire(EventConstants.Player.TAME, Entity.Balance.Id.ToString());
        }

        public bool IsReciverActive()
        {
            return !IsTamed;
        }
    }
}
