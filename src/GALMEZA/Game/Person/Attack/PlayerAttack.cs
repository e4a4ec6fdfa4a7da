/*
 * Turns player clicks and per-tick updates into weapon attacks. When an equip event arrives,
 * SetWeapon picks the AttackWeapon component whose Type matches the weapon's AttackType and gives
 * it a back-reference, so it can later use the sphere-cast helpers and GetSupply. Each player
 * update sets the attack animator flags, refreshes the crosshair through TargetExist and, while
 * AutoAttack is on, retries Attack. Attack passes CanAttackBegin, the weapon's own CanStart and a
 * stamina cost before handing the weapon to the combo listener, which starts the attack.
 */
using GALMEZA.Game.CrossHair;
using GALMEZA.Game.DataBase;
using GALMEZA.Game.Enums;
using GALMEZA.Game.Environment;
using GALMEZA.Game.Interact;
using GALMEZA.Game.Person.Equip;
using GALMEZA.Patterns;
using GALMEZA.Portable.Singletons;
using System;
using System.Linq;
using UnityEngine;
using Zenject;

namespace GALMEZA.Game.Person.Attack
{
    [RequireComponent(typeof(AudioSource))]
    public class PlayerAttack : SingletonMonoBehaviour<PlayerAttack>
    {
        [SerializeField]
        private Animator _animator;

        /// <summary>
        /// Resolves lazily: the serialized reference first, then an Animator on this object, then
        /// one in the children, caching whichever is found in _animator.
        /// </summary>
        public Animator Animator { get
            {
                if (_animator == null)
                    _animator = GetComponent<Animator>();
                if (_animator == null)
                    _animator = GetComponentInChildren<Animator>();
                return _animator;
            }
        }

        public PlayerStaminaManager StaminaManager;
        public float BaseDamage;

        public Weapon EquipedWeapon;
        [Inject] public AttackSignal QuestAttackSignal;
        public InventoryRecord EquipedWeaponDurability;

        /// <summary>
        /// Raised only when AutoAttack actually changes, carrying the new value.
        /// </summary>
        public static event Action<bool> OnAutoAttackChange;

        private static bool _autoAttack;
        /// <summary>
        /// Static, so shared by every PlayerAttack; TargetExist switches it off whenever no hitable
        /// target is under the crosshair.
        /// </summary>
        public static bool AutoAttack { get => _autoAttack; set
            {
                if(_autoAttack != value)
                {
                    _autoAttack = value;
                    OnAutoAttackChange?.Invoke(_autoAttack);
                }
            } }

        #region AttackLogic

        /// <summary>
        /// Candidate attack behaviours, matched by Type; the Initialize context menu fills this
        /// from the object's own components.
        /// </summary>
        [SerializeField] private AttackWeapon[] attacks;
        public AttackWeapon GameAttackWeapon;
        /// <summary>
        /// These subscriptions are the entry points into the attack flow, and OnDisable removes
        /// each one so a disabled player stops reacting.
        /// </summary>
        private void OnEnable()
        {
            UserControl.OnClicked += OnClick;
            PlayerEquipManager.OnWeaponEquiped += SetWeapon;
            PlayerStats.OnPlayerUpdate += PlayerUpdate;
        }

        private void OnDisable()
        {
            UserControl.OnClicked -= OnClick;
            PlayerEquipManager.OnWeaponEquiped -= SetWeapon;
            PlayerStats.OnPlayerUpdate -= PlayerUpdate;
        }

        public void SetWeapon(Weapon weapon)
        {
            EquipedWeapon = weapon;
            // The durability record is matched by weapon Id. A null weapon clears it and returns
            // before GameAttackWeapon is touched, so the previous attack component stays assigned
            // while CanAttackBegin blocks attacks.
            EquipedWeaponDurability = weapon == null ? null : DataBaseManager.GameDataBase.GetRecord<InventoryRecord, InventoryRecord>(x=>x.Id == weapon.Id);
            if (EquipedWeapon == null)
                return;

            // With no component for this AttackType, GameAttackWeapon becomes null, so
            // CanAttackBegin returns false until another weapon is equipped.
            GameAttackWeapon = attacks.FirstOrDefault(x => x.Type == EquipedWeapon.AttackType);            
            if (GameAttackWeapon == null)
            {
                Debug.LogError("[PlayerAttack] There is no attack for type: " + EquipedWeapon.AttackType);
                return;
            }

            // Back-reference the component uses to reach EquipedWeapon, BaseDamage and the hit
            // helpers.
            GameAttackWeapon.PlayerAttack = this;
        }

        /// <summary>
        /// Returns the nearest hit carrying a T on its collider or a parent, skipping the player's
        /// own hierarchy; hit gets that RaycastHit, or stays default when nothing matches or no
        /// weapon is equipped. Range is the weapon's AttackRange, and ~0 includes all layers.
        /// </summary>
        public T GetHittedAll<T>(Ray ray, out RaycastHit hit, float raduis = 0.2f, QueryTriggerInteraction qi = QueryTriggerInteraction.Ignore) where T : MonoBehaviour
        {
            T target = default;
            hit = new RaycastHit();
            if (EquipedWeapon == null)
                return default;

            foreach (var item in Physics.SphereCastAll(ray, raduis, EquipedWeapon.AttackRange, ~0, qi).OrderBy(x => x.distance))
            {
                // A shared root transform means the collider belongs to the player itself.
                if (item.transform.root == transform.root)
                    continue;
                var result = item.collider.GetComponentInParent<T>() ?? item.collider.GetComponent<T>();

                if (result == null)
                    continue;
                hit = item;
                target = result;
                break;
            }           

            return target;
        }

        /// <summary>
        /// Looks only at the first sphere-cast hit: if it is the player's own hierarchy or has no
        /// T, the result is default even when a valid target lies further along the ray, and hit
        /// still holds that first hit.
        /// </summary>
        public T GetHitted<T>(Ray ray, out RaycastHit hit, float raduis = 0.2f, QueryTriggerInteraction qi = QueryTriggerInteraction.Ignore) where T : MonoBehaviour
        {
            T target = default;
            hit = new RaycastHit();
            if (EquipedWeapon == null)
                return default;


            if (Physics.SphereCast(ray, raduis, out hit, EquipedWeapon.AttackRange, ~0, qi))
            {
                if (hit.transform.root == transform.root)
                    return default;               
                var result = hit.collider.GetComponentInParent<T>() ?? hit.collider.GetComponent<T>();
                
                if (result == null)
                    return default;
                target = result;
            }

            return target;
        }

        public Supply GetSupply(Weapon weapon)
        {
            if (weapon == null)
                return null;
            // Takes whatever item fills the Supply slot; when none matches, the default pair has
            // null key and value, so the method returns null.
            var supplySet = SingletonMonoBehaviour<PlayerEquipManager>.Instance.EquipedItems.FirstOrDefault(x => x.Key.EquipReference == EquipReference.Supply);
            var supplyRecord = supplySet.Value;
            var supplySlotItem = supplySet.Key as Supply;
            
            // A supply counts only if it serves the weapon's AttackType and its record still has
            // items both in stock and equipped; e.g. Count 3 with EquipedCount 0 is rejected.
            if(supplySlotItem != null && supplySlotItem.AttackType == weapon.AttackType && supplyRecord != null && supplyRecord.Count > 0 && supplyRecord.EquipedCount > 0)
            {
                return supplySlotItem;
            }
            return null;
        }

        /// <summary>
        /// Runs on each PlayerStats update; the two animator flags let the current attack component
        /// pause or break the attack animation.
        /// </summary>
        private void PlayerUpdate()
        {
            if(GameAttackWeapon)
            {
                
                Animator.SetBool("IsAttackPaused", GameAttackWeapon.PauseCondition());
                Animator.SetBool("IsAttackBreak",GameAttackWeapon.BreakCondition());
            }
            TargetExist();
            if (AutoAttack)
                Attack();
        }

        /// <summary>
        /// Sets crosshair states for what the attack ray hits and returns true only when the
        /// crosshair's resulting state is CanAttack. Without a crosshair instance it changes
        /// nothing and returns false.
        /// </summary>
        public bool TargetExist()
        {
            if (!SingletonMonoBehaviour<CrossHairUIController>.Instance)
                return false;

            if(EquipedWeapon==null)
            {
                SingletonMonoBehaviour<CrossHairUIController>.Instance.AddState(CrossHairUIController.CrossHairState.CanAttack, false);
                return false;
            }

            // Only the nearest EnvironmentObject counts, and without a main camera there is no
            // target.
            var target = Camera.main ? GetHittedAll<EnvironmentObject>(SingletonMonoBehaviour<CrossHairUIController>.Instance.attackRay, out RaycastHit hit, 0.2f) : null;
            if (target && target.IsHitable)
            {

                // AI targets are tracked by their collider centre, and a tamed one shows Peace
                // instead of CanAttack.
                var smart = target as Game.AI.SmartAI;
                if (smart)
                {
                    SingletonMonoBehaviour<CrossHairUIController>.Instance.UpdateTarget(smart.RigidCollider.bounds.center);
                    if (smart.SmartAiTame && smart.SmartAiTame.IsTamed)
                    {
                        SingletonMonoBehaviour<CrossHairUIController>.Instance.AddState(CrossHairUIController.CrossHairState.Peace, true);
                    }
                    else
                    {
                        SingletonMonoBehaviour<CrossHairUIController>.Instance.AddState(CrossHairUIController.CrossHairState.CanAttack, true);
                    }
                }
                else
                {
                    // Any other hitable object is attackable, after earlier target tracking is
                    // cleared.
                    SingletonMonoBehaviour<CrossHairUIController>.Instance.Clear();
                    SingletonMonoBehaviour<CrossHairUIController>.Instance.AddState(CrossHairUIController.CrossHairState.Peace, false);
                    SingletonMonoBehaviour<CrossHairUIController>.Instance.AddState(CrossHairUIController.CrossHairState.CanAttack, true);
                }
            }
            else
            {
                // Losing the target also ends auto-attack.
                AutoAttack = false;
                SingletonMonoBehaviour<CrossHairUIController>.Instance.Clear();
                SingletonMonoBehaviour<CrossHairUIController>.Instance.AddState(CrossHairUIController.CrossHairState.CanAttack, false);
                SingletonMonoBehaviour<CrossHairUIController>.Instance.AddState(CrossHairUIController.CrossHairState.Peace, false);
            }
            return SingletonMonoBehaviour<CrossHairUIController>.Instance.CurrentState == CrossHairUIController.CrossHairState.CanAttack;
        }

        public void OnClick(Vector3 pos)
        {
            // A click on something interactable goes to interaction, unless an attackable target
            // is under the crosshair, in which case the attack wins.
            if (Singleton<ScreenUseController>.Instance.CanInteract(pos) != null && !TargetExist())
            {
                Debug.Log("[PlayerAttack] Can interact");
                return;
            }
            Attack();
        }
        public static event Action<Weapon> OnAttack;
        [ContextMenu("Attack")]
        public void Attack()
        {
            // The cheap state checks run first, then the weapon's own CanStart, and only then are
            // 7 stamina drawn, so a refused attack costs no stamina. Without a StaminaManager the
            // cost is skipped.
            if (CanAttackBegin())
            {
                Ray mouseToScreenRay = SingletonMonoBehaviour<CrossHairUIController>.HasInstance ?
                    SingletonMonoBehaviour<CrossHairUIController>.Instance.attackRay :
                    SingletonMonoBehaviour<PersonInput>.Instance._controller._firstPersonCamera.GetRay();
                if (!GameAttackWeapon.CanStart(Animator))
                    return;
                if (StaminaManager && !StaminaManager.TryStaminaDrow(7))
                    return;
                // Listeners hear of the attack before the combo listener starts it.
                OnAttack?.Invoke(EquipedWeapon);
                AnimatorListener.SetWeapon(GameAttackWeapon);
                AnimatorListener.InitializeAttack();
            }
        }

        /// <summary>
        /// True only with a weapon and a matching attack component, an active object, an Animator,
        /// and the attack layer in its Default state, meaning no attack animation is already
        /// running.
        /// </summary>
        public bool CanAttackBegin()
        {
            if (EquipedWeapon == null || GameAttackWeapon == null)
                return false;
            if (!gameObject.activeInHierarchy)
                return false;
            if (!Animator)
                return false;
            if (!Animator.GetCurrentAnimatorStateInfo(Constants.AnimatorLayers.ATTACK_LAYER).IsName("Default"))
                return false;
            return true;
        }

        public AttackComboListener _animatorListener;
        /// <summary>
        /// Returns the AttackComboListener on this object, adding one if it is absent, and caches
        /// it.
        /// </summary>
        public AttackComboListener AnimatorListener
        {
            get
            {
                if (_animatorListener == null)
                    _animatorListener = gameObject.GetComponent<AttackComboListener>();
                if (_animatorListener == null)
                    _animatorListener = gameObject.AddComponent<AttackComboListener>();
                return _animatorListener;
            }
        }

        /// <summary>
        /// Editor context-menu helper that refills attacks from every AttackWeapon component on
        /// this object and rebinds the Animator.
        /// </summary>
        [ContextMenu("Initialize")]
        void Initialize()
        {
            attacks = GetComponents<AttackWeapon>();
            _animator = GetComponent<UnityEngine.Animator>();
        }
        #endregion
    }
}
