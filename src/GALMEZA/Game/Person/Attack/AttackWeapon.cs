/*
 * Default melee weapon. On the animation peak it finds the environment object along the ray and
 * adds weapon, base and supply damage and defense penetration. It applies that damage at the hit
 * point, wears down the weapon, spawns hit particles and updates the target info panel.
 * WaitForRecharge is a coroutine that counts frame time up to the weapon's AttackRate and
 * refreshes a tip with the remaining time on every frame.
 */
using System;
using System.Collections;
using GALMEZA.Game.DataBase;
using GALMEZA.Game.Enums;
using UnityEngine;

namespace GALMEZA.Game.Person.Attack
{
    /// <summary>
    /// Instance in PlayerAttack
    /// By default: Melee
    /// </summary>

    public class AttackWeapon : AttackWeaponBase
    {
        public override AttackType Type => AttackType.Melee;

        public override IEnumerator WaitForRecharge(Animator Animator, Weapon weapon)
        {
            if (weapon == null) yield break;
            // An AttackRate of 0 means there is no wait at all.
            if (weapon.AttackRate == 0) yield break;
         
            float time = 0;

            // Example: an AttackRate of 1.5 at 60 fps ends after about 90 frames, and the tip
            // shows 1.5, then about 1.48, and so on.
            while (time < weapon.AttackRate)
            {
                Tips.TipsManager.Instance.AddTip(
                    $"Weapon is Recharging. {weapon.AttackRate - time}", 3);
            
                time += Time.deltaTime;
                
                yield return null;
            }
        }

        public override void OnPeak(Ray ray)
        {
            Debug.DrawRay(ray.origin, ray.direction, Color.black, 1);
            
            var env = PlayerAttack.GetHittedAll<Environment.EnvironmentObject>(ray, out var hit);
            
            // A miss returns before any damage, so durability is not spent.
            if (!env) return;
            
            var supply = PlayerAttack.GetSupply(PlayerAttack.EquipedWeapon);
            // Example: weapon Damage 10 plus BaseDamage 2 plus supply Damage 3 gives 15.
            var damage = PlayerAttack.EquipedWeapon.Damage + PlayerAttack.BaseDamage;
            var dp = PlayerAttack.EquipedWeapon.DefensePenetration;
            
            if (supply != null)
            {
                dp += supply.DefensePenetration;
                damage += supply.Damage;
            }

            env.GetDamage(damage, dp, PlayerAttack.transform, hit.point, hit.collider);
           
            Equip.PlayerEquipManager.Instance.Disdurable(PlayerAttack.EquipedWeaponDurability, PlayerAttack.EquipedWeapon);

            if (env.Effector)
            {
                env.Effector.SpawnParticles(hit);
            }
            
            TargetInfoUIController.Instance.SetInto(env.Health.Percents, env.Balance.DisplayName);
        }
    }
}
