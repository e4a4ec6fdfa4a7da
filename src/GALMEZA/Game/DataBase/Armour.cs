/*
 * Armour item data: its equip slot reference, durability and stamina factor from IEquipable, plus
 * defence, damage absorption, run speed and bonus inventory and quick slots.
 */
using GALMEZA.Game.Enums;
using UnityEngine;


namespace GALMEZA.Game.DataBase {
    public class Armour : BaseItem, IEquipable {
        public EquipReference EquipReference {get;set;}
        public int Durability { get; set; }
        public float StaminaFactor { get; set; }
        public float Defense { get; set; }
        public float DamageAbsorption { get; set; }
        public float RunSpeed { get; set; }
        public int BonusInventorySlots { get; set; }
        public int BonusQuickSlots { get; set; }

    }

}
