/*
 * Tags damage targets by kind; the values skip from Construction 4 to SpawnSpot 7.
 */
namespace GALMEZA.Game.Enums {
    public enum DamageType {
        Null = 0,
        Animal = 1,
        Tree = 2,
        Rock = 3,
        Construction=4,
        SpawnSpot     =7
    }
}
