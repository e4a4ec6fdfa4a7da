/*
 * Equippable weapon data: its IEquipable members, plus penetration, damage, attack type, aim
 * radius, range, attack rate and a target-lock value.
 */
using System;
using UnityEngine;
using GALMEZA.Game.Enums;

namespace GALMEZA.Game.DataBase {
    [System.Serializable]
    public class Weapon : BaseItem, IEquipable {
        // interface IEquidable
        public EquipReference EquipReference { get; set; }
        public int Durability { get; set; }
        public float StaminaFactor { get; set; }
        // ====
        [SerializeField] float _defensePenetration;
        public float DefensePenetration { get => _defensePenetration; set => _defensePenetration = value; }
        /// <summary>
        /// Public field, so Unity stores it without SerializeField; defence penetration, attack
        /// type and attack rate use private fields marked SerializeField instead.
        /// </summary>
        public float _damage;
        public float Damage { get => _damage; set => _damage = value; }
        [SerializeField] AttackType _attackType;
        public AttackType AttackType { get => _attackType; set => _attackType = value; }
        public float AimRadius { get; set; }
        public float AttackRange { get; set; }
        [SerializeField] float _attackRate;
        public float AttackRate { get => _attackRate; set => _attackRate = value; }
        public int TargetLock { get; set; }

        /// <summary>
        /// Lists only id, name, stack count, equip reference, damage and attack type, under the
        /// BaseItem label.
        /// </summary>
        public override string ToString () {
            return $"[BaseItem: Id={Id}, Name={Name},   StackCount={StackCount}, EquipReference = {EquipReference}, Damage = {Damage},AttackType = {AttackType} ]";
        }

    }
}
