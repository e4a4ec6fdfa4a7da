/*
 * Bow attack. CanStart requires an equipped supply. OnBegin loads a prefab from Resources, named
 * after the first equipped Supply item, and spawns it from the pool as a child of ArrowDot. OnPeak
 * casts the crosshair ray, adds up damage the same way melee does, spends one supply and some
 * durability, and then detaches and launches the arrow. Damage is dealt only when LaunchTo's
 * callback reports a transform.
 */
using CnControls;
using GALMEZA.Game.CrossHair;
using GALMEZA.Game.DataBase;
using GALMEZA.Game.Enums;
using GALMEZA.Game.Environment;
using GALMEZA.Game.Person.Equip;
using GALMEZA.Game.Tips;
using GALMEZA.Portable.Pool;
using GALMEZA.Portable.Singletons;
using UnityEngine;
using static System.Linq.Enumerable;
using Debug = UnityEngine.Debug;
using EnvironmentObject = GALMEZA.Game.Environment.EnvironmentObject;

namespace GALMEZA.Game.Person.Attack
{
    public class BowAttack : AttackWeapon
    {
        [Header("Bow")]
        public Transform ArrowDot;
        /// <summary>
        /// ArrowTarget is not read in this class.
        /// </summary>
        public Transform ArrowTarget;

        public ArrowScript activeArrow;

        public override AttackType Type => AttackType.Bow;

        public override bool CanStart(Animator animator)
        {
            var supply = PlayerAttack.GetSupply(PlayerAttack.EquipedWeapon);
            
            bool check = supply != null;

            if (!check)
            {
                TipsManager.Instance.AddTip("There is no Arrows equiped.", 3);
            }
            
            return check;
        }

        public override void OnBegin()
        {
            // Takes the first equipped entry whose slot is Supply; its Name selects the prefab
            // under Items/.
            var arrow = PlayerEquipManager.Instance.EquipedItems
                .FirstOrDefault(x =>
                    x.Key.EquipReference == EquipReference.Supply)
                .Value;

            var obj = AutoSingletonMonoBehaviour<SmartPool>.Instance.Spawn(
                  Resources.Load($"Items/{arrow.Name}") as GameObject,ArrowDot.position, ArrowDot.rotation, ArrowDot, Vector3.one);
            
            activeArrow = obj.GetComponent<ArrowScript>();

            if (activeArrow == null)
            {
                Debug.LogError("ArrowScript Not Found");
            }
        }

        /// <summary>
        /// True while the Screen Touch button is held.
        /// </summary>
        public override bool PauseCondition() => CnInputManager.GetButton("Screen Touch");

        public override void OnPeak(Ray ray)
        {
            var env = PlayerAttack.GetHittedAll<EnvironmentObject>(
                CrossHairUIController.Instance.attackRay, out var hit);
            
            // The arrow is detached from ArrowDot so that it flies in world space instead of
            // following the bow.
            activeArrow.transform.SetParent(null);
            // The hit point is converted into the target's local space. It is Vector3.zero when no
            // environment object was hit.
            var point = env == null ? Vector3.zero : env.transform.InverseTransformPoint(hit.point);
            Debug.Log($"point{point}");

            var supply = PlayerAttack.GetSupply(PlayerAttack.EquipedWeapon);
            // damage and dp are captured here, before DiscardSupply, so the launch callback uses
            // the values of the supply that was fired.
            var damage = PlayerAttack.EquipedWeapon.Damage + PlayerAttack.BaseDamage;
            var dp = PlayerAttack.EquipedWeapon.DefensePenetration;

            if (supply != null)
            {
                dp += supply.DefensePenetration;
                damage += supply.Damage;
            }
            
            // Ammo and durability are spent at launch, whether or not the arrow later hits
            // anything.
            PlayerEquipManager.Instance.DiscardSupply(supply);

            PlayerEquipManager.Instance.Disdurable(PlayerAttack.EquipedWeaponDurability, PlayerAttack.EquipedWeapon);
            
            activeArrow.LaunchTo(env, point, tr =>
            {
                // A null transform from LaunchTo ends the callback without damage.
                if (tr == null) return;

                var eo = tr.GetComponentInParent<EnvironmentObject>();

                if (eo == null)
                {
                    Debug.LogError($"EO == 0 | {tr.gameObject.name}");

                    return;
                }

                eo.GetDamage(damage, dp, PlayerAttack.transform);

                TargetInfoUIController.Instance.SetInto(eo.Health.Percents, eo.Balance.DisplayName);
            });
        }

        /// <summary>
        /// Unlike the launch callback, this recomputes damage from the supply equipped at the
        /// moment of the call, not the one that was fired.
        /// </summary>
        public void ArrowSendDamage(Transform tr)
        {
            if (tr == null) return;
            
            var eo = tr.GetComponentInParent<EnvironmentObject>();

            if (eo == null)
            {
                Debug.LogError($"EO == 0 | {tr.gameObject.name}");
                
                return;
            }

            var supply = PlayerAttack.GetSupply(PlayerAttack.EquipedWeapon);
            var damage = PlayerAttack.EquipedWeapon.Damage + PlayerAttack.BaseDamage;
            var dp = PlayerAttack.EquipedWeapon.DefensePenetration;
            
            if (supply != null)
            {
                dp += supply.DefensePenetration;
                damage += supply.Damage;
            }
            
            eo.GetDamage(damage, dp, PlayerAttack.transform);
            
            TargetInfoUIController.Instance.SetInto(eo.Health.Percents, eo.Balance.DisplayName);
        }
    }
}
