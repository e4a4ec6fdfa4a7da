/*
 * Crossbow variant of the bow. It uses the same supply check, pooled bolt at ArrowDot, damage sum
 * and launch. OnPeak spawns a bolt itself if none is loaded, and it clears activeArrow after
 * launching, so every shot needs a new bolt. When the launch callback finds no EnvironmentObject,
 * it hands the transform to ArrowSendDamage, which recomputes damage from the supply equipped at
 * that moment.
 */
using System.Linq;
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
using Debug = UnityEngine.Debug;
using EnvironmentObject = GALMEZA.Game.Environment.EnvironmentObject;

namespace GALMEZA.Game.Person.Attack
{
    public class CrossBowAttack : AttackWeapon
    {
        [Header("Bow")]
        public Transform ArrowDot;

        public ArrowScript activeArrow;

        public override AttackType Type => AttackType.Crossbow;

        public override bool CanStart(Animator animator)
        {
            var supply = PlayerAttack.GetSupply(PlayerAttack.EquipedWeapon);

            bool check = supply != null;

            if (!check)
            {
                TipsManager.Instance.AddTip("There is no Bolts equiped.", 3);
            }

            return check;
        }

        public override void OnBegin()
        {
            var arrow = PlayerEquipManager.Instance.EquipedItems
                .FirstOrDefault(x =>
                    x.Key.EquipReference == EquipReference.Supply)
                .Value;

            // Spawn is given the resource path string here, while BowAttack loads the prefab first
            // and passes the GameObject.
            var obj = AutoSingletonMonoBehaviour<SmartPool>.Instance.Spawn(
               $"Items/{arrow.Name}",ArrowDot.position, ArrowDot.rotation, ArrowDot, Vector3.one);
            
            activeArrow = obj.GetComponent<ArrowScript>();

            if (activeArrow == null)
            {
                Debug.LogError("ArrowScript Not Found");
            }
        }

        public override bool PauseCondition() => CnInputManager.GetButton("Screen Touch");

        public override void OnPeak(Ray ray)
        {
            var env = PlayerAttack.GetHittedAll<EnvironmentObject>(
                CrossHairUIController.Instance.attackRay, out var hit);

            // Covers a peak that arrives without a loaded bolt. If spawning still fails, nothing
            // below runs, so no supply or durability is spent.
            if (!activeArrow)
            {
                OnBegin();
            }
            
            if (activeArrow)
            {
                activeArrow.transform.SetParent(null);
                var point = env == null ? Vector3.zero : env.transform.InverseTransformPoint(hit.point);
                var supply = PlayerAttack.GetSupply(PlayerAttack.EquipedWeapon);
                var damage = PlayerAttack.EquipedWeapon.Damage + PlayerAttack.BaseDamage;
                var dp = PlayerAttack.EquipedWeapon.DefensePenetration;

                if (supply != null)
                {
                    dp += supply.DefensePenetration;
                    damage += supply.Damage;
                }
            
                // Spent only when a bolt is actually launched.
                PlayerEquipManager.Instance.DiscardSupply(supply);
            
                PlayerEquipManager.Instance.Disdurable(PlayerAttack.EquipedWeaponDurability, PlayerAttack.EquipedWeapon);
            
                activeArrow.LaunchTo(env, point, tr =>
                {
                    // A null transform and a transform with no EnvironmentObject above it both
                    // take the fallback branch.
                    var eo = tr == null ? null : tr.GetComponentInParent<EnvironmentObject>();

                    if (eo == null)
                    {
                        // For a null tr this returns at once. Otherwise ArrowSendDamage repeats
                        // the same parent lookup and logs the transform's name when that lookup
                        // finds nothing.
                        ArrowSendDamage(tr);
                        return;
                    }

                    eo.GetDamage(damage, dp, PlayerAttack.transform);

                    TargetInfoUIController.Instance.SetInto(eo.Health.Percents, eo.Balance.DisplayName);
                });
                // Clearing it here makes the next OnPeak spawn a fresh bolt through OnBegin.
                activeArrow = null;
            }


        }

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
