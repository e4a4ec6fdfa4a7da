/*
 * Numbers each way of attacking or using a held item, from Null 0 to ShootOneHand 9. The values
 * are explicit, so reordering the members leaves them unchanged.
 */
namespace GALMEZA.Game.Enums {
    public enum AttackType {
        Null = 0,
        Melee = 1,
        /// <summary>
        /// аниматор для разбойничьего лука
        /// </summary>
        Bow = 2,
        Fishing = 3,
        Spear = 4,
        Torch = 5,
        Bucket = 6,
        BuildMenuOpener = 7,
        /// <summary>
        /// выстрел из арбалета
        /// </summary>
        Crossbow =8,
        /// <summary>
        /// аниматор стрельбы для магов
        /// </summary>
        ShootOneHand = 9
        
    }
}
