/*
 * Kinds of building part: Trigger is -1, then Foundation 0 through Water 6.
 */
namespace GALMEZA.Game.Enums {
    public enum BuildingTypes {
        Trigger = -1,
        Foundation,
        Floor,
        Wall,
        Stair,
        Lagger,
        Roof,
        Water
    }
}
