/*
 * Numbers joint kinds from 1, so a default value of 0 names no member.
 */
namespace GALMEZA.Game.Enums
{
    public enum CombinedPoints
    {
        FoundationPoint = 1,
        FoundationWall = 2,
        DoorSpot = 3,
        StepsSpot = 4,
        StairSpot = 5,
        FloorPoint=6,
        RoofPoint=7

    }
}
