/*
 * Names the equipment slots, with None 0 as the default meaning no slot.
 */
namespace GALMEZA.Game.Enums {
    public enum EquipReference {
        None = 0,
        Weapon = 1,
        Head = 2,
        Hands = 3,
        Shoes = 4,
        Chest = 5,
        Legs = 6,
        Supply = 7,
        Backpack = 8,
    }
}
