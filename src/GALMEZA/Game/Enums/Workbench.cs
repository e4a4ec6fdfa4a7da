/*
 * Crafting stations, with Null 0 meaning none and OmniPurpose last at 6.
 */
namespace GALMEZA.Game.Enums
{
    public enum Workbench
    {
        Null,
        WorkTable,
        CookingFire,
        StoneCutter,
        Smithy,
        WeaverTable,
        OmniPurpose
    }
}
