/*
 * Picks the hand that holds an item: Right is 0 and Left is 1.
 */
namespace GALMEZA.Game.Enums {
    public enum EquipHand {
        Right = 0,
        Left = 1
    }
}
