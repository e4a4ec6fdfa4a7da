/*
 * One-hand shooting attack that may start only while a matching supply is equipped. At the
 * animation peak it damages the nearest EnvironmentObject, then consumes supply and wears the
 * weapon whether or not anything was hit.
 */
using CnControls;
using GALMEZA.Game.CrossHair;
using GALMEZA.Game.DataBase;
using GALMEZA.Game.Enums;
using GALMEZA.Game.Environment;
using GALMEZA.Game.Person.Attack;
using GALMEZA.Game.Person.Equip;
using GALMEZA.Game.Tips;
using GALMEZA.Portable.Singletons;
using GALMEZA.Reusable.Scriptable;
using UnityEngine;

namespace GALMEZA.Game.Person.Attack
{
    public class ShotAttack : AttackWeapon
    {
        [Header("Shoot")]
        public SimpleAudioEvent _shootAudio;
        public AudioSource _attackAudioSource;

        public override AttackType Type => AttackType.ShootOneHand;
        /// <summary>
        /// Without a supply that fits the equipped weapon's AttackType, the player gets a tip and
        /// the attack is refused before Attack draws any stamina.
        /// </summary>
        public override bool CanStart(Animator animator) {
            var state = this.PlayerAttack.GetSupply(this.PlayerAttack.EquipedWeapon) != null;
            if (!state)
                AutoSingletonMonoBehaviour<TipsManager>.Instance.AddTip("Wrong Supply Equiped.", 3);
            return state;
        }
        /// <summary>
        /// Holding the Screen Touch button pauses the attack animation.
        /// </summary>
        public override bool PauseCondition() => CnInputManager.GetButton("Screen Touch");
        public override void OnPeak(Ray ray) {
            // Casts along the crosshair's attack ray with radius 1, wider than the 0.2 used for
            // the crosshair check, so shots hit more readily than the crosshair suggests.
            var target = this.PlayerAttack.GetHittedAll<EnvironmentObject>(SingletonMonoBehaviour<CrossHairUIController>.Instance.attackRay, out RaycastHit hit, raduis: 1);
            if (target)
            {
                // The muzzle flash comes from a ShootingWeapon on the weapon model currently
                // shown, if it has one.
                var weapon = SingletonMonoBehaviour<PlayerEquipManager>.Instance.EquipVisualManager._weaponEquiped.GetComponent<ShootingWeapon>();
                if (weapon)
                    StartCoroutine(weapon.Flicker());

                // Damage is the weapon's Damage plus the player's BaseDamage; e.g. 12 and 5 deal
                // 17.
                target.GetDamage(
                    this.PlayerAttack.EquipedWeapon.Damage + this.PlayerAttack.BaseDamage,
                    this.PlayerAttack.EquipedWeapon.DefensePenetration,
                    transform,
                    hit.point,
                    hit.collider
                    );

                if (target.Effector)
                {
                    target.Effector.SpawnParticles(hit);
                }

                if (SingletonMonoBehaviour<TargetInfoUIController>.Instance)
                    SingletonMonoBehaviour<TargetInfoUIController>.Instance.SetInto(target.Health.Percents, target.Balance.DisplayName);
                else
                    Debug.LogWarning("NO TargetInfoUIController");
            }
            // Runs after the hit test, so a miss still spends supply and durability.
            var supply = PlayerAttack.GetSupply(this.PlayerAttack.EquipedWeapon);
            SingletonMonoBehaviour<PlayerEquipManager>.Instance.DiscardSupply(supply);
            SingletonMonoBehaviour<PlayerEquipManager>.Instance.Disdurable(this.PlayerAttack.EquipedWeaponDurability, this.PlayerAttack.EquipedWeapon);
        }
    }
}
