/*
 * Lists the gameplay moments that can prompt a helper hint. The values run implicitly from Crouch
 * 0 to CraftItemSelected 42, then OpenHud is pinned at 70, StatsLowEnergy and LevelUp5 follow as
 * 71 and 72, and CraftFinished is fixed at 73.
 */
namespace GALMEZA.Game.HelperSystem
{
    public enum HelperEventType
    {
        Crouch,
        Run,
        FishingTap,
        FishingSwipe,
        WorkbenchStonePicked,
        WorkbenchStonePlaced,
        WorkbenchSmithyPicked,
        WorkbenchSmithyPlaced,
        WorkbenchWoodPicked,
        WorkbenchWoodPlaced,
        WorkbenchEatPlaced,
        WallPicked,
        RoofPicked,
        BedPicked,
        BedPlaced,
        FastUsageOpened,
        OpenMap,
        OpenInventory,
        OpenStore,
        OpenGameMenu,
        OpenCraft,
        StatsLowFood,
        /// <summary>
        /// Same-named members differ in value from HelperMessageType; for example StatsLowHealth is
        /// 22 here and 25 there, so casting between the two enums mismatches them.
        /// </summary>
        StatsLowHealth,
        StatsLowWater,
        StatsLowWarm,
        InventoryOpenEat,
        InventoryOpenConstructions,
        InventoryOpenWeapons,
        InventoryOpenArmor,
        DetectWater,
        DetectResource,
        DetectAnimal,
        EqupBow,
        EquipFishingRod,
        EquipBucket,
        EquipMeleeWeapon,

        TutorialPhase1,
        TutorialPhase2,
        TutorialPhase3,
        TutorialPhase4,

        PlayerLevelUp,
        PlayerUnderwater,

        CraftItemSelected,

        /// <summary>
        /// Inserting a member above this line renumbers 0 to 42 but not 70 onward; a member added
        /// before CraftFinished would collide with its 73.
        /// </summary>
        OpenHud = 70,
        StatsLowEnergy,
        LevelUp5,
        CraftFinished = 73
    }
}
