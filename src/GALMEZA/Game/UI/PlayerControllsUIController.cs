/*
 * Runs the on-screen gameplay controls. It shows the attack, use and build panels as player state
 * changes, turns touch toggles into static run, crouch and jump events, and forwards build buttons
 * to BuildController. Equip events are subscribed from Awake to OnDestroy, so the weapon icon and
 * durability stay current even while disabled. Auto-attack, build and use-progress events are
 * subscribed only while enabled.
 */
using UnityEngine;
using UnityEngine.UI;

using GALMEZA.Game.Person.Equip;
using GALMEZA.Game.DataBase;
using GALMEZA.Game.Person.Attack;
using GALMEZA.Game.Build;
using GALMEZA.Game.Interact;
using GALMEZA.Patterns;
using GALMEZA.Portable.Singletons;

namespace GALMEZA.Game.UI
{

    public class PlayerControllsUIController : Portable.UI.UIController
    {
        public GameObject AttackPanel;
        public Image Durability;
        public Image WeaponIcon;

        public GameObject UseButton;
        public Image UseProgress;

        public GameObject BuildPanel;
        public GameObject ControllsPanel;

        public GameObject TouchPad;
        public GameObject AttackButton;

        public Toggle AutoAttackToggle;

        public CnControls.SimpleJoystick Joystick;

        public void SetActivePanels(bool state)
        {
            AttackPanel.SetActive(state);
            UseButton.SetActive(state);
            BuildPanel.SetActive(state);
            TouchPad.SetActive(state);
            Joystick.gameObject.SetActive(state);
        }

        void Awake()
        {
            PlayerEquipManager.OnEquipedRecord += new System.Action<IEquipable, InventoryRecord>(UpdateDuranility);
            PlayerEquipManager.OnDurabilityChanged += new System.Action<IEquipable, InventoryRecord>(UpdateDuranility);
        }

        void OnDestroy()
        {
            // A new delegate built from the same method removes the earlier one, since delegates
            // compare equal by target and method.
            PlayerEquipManager.OnEquipedRecord -= new System.Action<IEquipable, InventoryRecord>(UpdateDuranility);
            PlayerEquipManager.OnDurabilityChanged -= new System.Action<IEquipable, InventoryRecord>(UpdateDuranility);
        }

        /// <summary>
        /// Syncs the build panels and the auto-attack toggle with the current state before
        /// subscribing, so the controls are right even if no event fires.
        /// </summary>
        void OnEnable()
        {
            if (BuildController.Instance)
            {
                OnBuild(BuildController.Instance.ActiveBuildObject);
            }

            AutoAttackToggle.isOn = PlayerAttack.AutoAttack;
            PlayerAttack.OnAutoAttackChange += new System.Action<bool>(UpdateAutoAttack);
            BuildController.OnPlacingObjectChange += new System.Action<BuildObject>(OnBuild);
            ScreenUseController.OnUseProgress += new System.Action<float>(UpdateUseProgress);
        }

        void OnDisable()
        {
            PlayerAttack.OnAutoAttackChange -= new System.Action<bool>(UpdateAutoAttack);
            BuildController.OnPlacingObjectChange -= new System.Action<BuildObject>(OnBuild);
            ScreenUseController.OnUseProgress -= new System.Action<float>(UpdateUseProgress);
        }

        public static event System.Action<bool> OnSetRun;
        public static event System.Action<bool> OnSetCrouch;
        public static event System.Action<bool> OnJump;

        public void Update()
        {
            // Raises OnJump every frame with the jump button's GetButtonDown result, so listeners
            // receive false on frames without a press.
            OnJump?.Invoke(CnControls.CnInputManager.GetButtonDown("Jump"));
            // The use button follows whether an interaction target is closest, and the attack
            // button appears only for an equipped weapon with an Id above 0.
            if (PlayerAttack.Instance)
            {
                UseButton.SetActive(InteractionTrigger.Instance.Closest);
                var value = PlayerAttack.Instance.EquipedWeapon != null && PlayerAttack.Instance.EquipedWeapon.Id > 0;
                AttackButton.SetActive(value);
            }
        }

        /// <summary>
        /// Ignores non-weapon equipment. A null record clears and hides the icon, and the icon
        /// sprite is loaded only while none is set.
        /// </summary>
        public void UpdateDuranility(IEquipable weapon, InventoryRecord record)
        {
            if (!(weapon is Weapon))
            {
                return;
            }
            if (record == null)
            {
                WeaponIcon.sprite = null;
                WeaponIcon.color = Color.clear;
                WeaponIcon.enabled = false;
                Durability.fillAmount = 0f;
                Debug.LogWarning("[Record Not Found]");
                return;
            }

            if (WeaponIcon.sprite == null)
            {
                WeaponIcon.sprite = DataBaseManager.ToSprite(record.Name);
                WeaponIcon.color = Color.white;
                WeaponIcon.enabled = true;
            }
            // The fill is the record's remaining durability over the weapon's maximum, e.g. 30 of
            // 120 gives 0.25.
            Durability.fillAmount = ((float)record.Durability / (float)weapon.Durability);
        }

        /// <summary>
        /// The progress image is hidden only when the value is exactly zero.
        /// </summary>
        public void UpdateUseProgress(float value)
        {
            UseProgress.enabled = (value != 0f);
            UseProgress.fillAmount = value;
        }

        /// <summary>
        /// While an object is being placed, the build panel replaces the normal controls; a null
        /// object restores them.
        /// </summary>
        public void OnBuild(BuildObject buildObject)
        {
            ControllsPanel.SetActive(!buildObject);
            BuildPanel.SetActive(buildObject);
        }

        public void Cansel()
        {
            Singleton<BuildController>.Instance.Cancel();
        }

        public void Accept()
        {
            Singleton<BuildController>.Instance.AcceptPlaceItem();
        }

        public void Rotate()
        {
            Singleton<BuildController>.Instance.Rotate();
        }

        public void SetRun(Toggle toggle)
        {
            OnSetRun?.Invoke(toggle.isOn);
        }

        public void SetCrouch(Toggle toggle)
        {
            OnSetCrouch?.Invoke(toggle.isOn);
        }

        /// <summary>
        /// Stores the setting on the static flag and, if a PlayerAttack exists, calls Attack at
        /// once.
        /// </summary>
        public void SetAutoAttack(Toggle toggle)
        {
            PlayerAttack.AutoAttack = toggle.isOn;
            if(PlayerAttack.Instance)
            {
                PlayerAttack.Instance.Attack();
            }
        }

        /// <summary>
        /// Mirrors auto-attack changes made elsewhere onto the toggle.
        /// </summary>
        public void UpdateAutoAttack(bool state)
        {
            AutoAttackToggle.isOn = state;
        }

        public override void Initialize()
        {
            base.Initialize();
        }
    }
}
