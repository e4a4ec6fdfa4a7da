/*
 * Equippable supply item: its IEquipable members, plus defence penetration, damage, attack type
 * and an interaction decrease value.
 */
using UnityEngine;
using GALMEZA.Game.Enums;

namespace GALMEZA.Game.DataBase {
    public class Supply : BaseItem, IEquipable {
        //Интерефейс 
        public EquipReference EquipReference { get; set; }
        public int Durability { get; set; }
        public float StaminaFactor { get; set; }
        //===========
        
        [SerializeField] float _defensePenetration;
        public float DefensePenetration { get => _defensePenetration; set => _defensePenetration = value; }
        public float _damage;
        public float Damage { get => _damage; set => _damage = value; }
        public AttackType AttackType { get; set; }
        public float InteractDiscrease { get; set; }

    }

}
