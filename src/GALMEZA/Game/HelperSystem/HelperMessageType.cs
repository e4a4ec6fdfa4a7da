/*
 * Identifies helper hint messages by explicit numbers, with NONE 0 meaning no message. The values
 * rise in declaration order from 0 to 45, then jump to 70 through 73. Because every value is
 * explicit, reordering the members leaves the numbers unchanged.
 */
namespace GALMEZA.Game.HelperSystem
{
    public enum HelperMessageType
    {
        NONE = 0,
        TutorialPhase1 = 1,
        TutorialPhase2 = 2,
        TutorialPhase3 = 3,
        RunButton = 4,
        CrouchButton = 5,
        FishingTap = 6,
        FishingSwipe = 7,

        WorkbenchStonePlaced = 8,
        WorkbenchSmithyPlaced = 9,
        WorkbenchWoodPlaced = 10,
        WorkbenchEatPlaced = 11,
        BedPlaced = 12,

        WorkbenchStonePicked = 13,
        WorkbenchSmithyPicked = 14,
        WorkbenchWoodPicked = 15,
        WallPicked = 16,
        RoofPicked = 17,
        BedPicked = 18,

        GoalOpenCraft = 19,
        FastUsageOpened = 20,
        MapOpened = 21,
        InventoryOpened = 22,
        CraftSelectItem = 23,
        StoreOpened = 24,

        StatsLowHealth = 25,
        StatsLowFood = 26,
        StatsLowWater = 27,
        StatsLowWarm = 28,

        InventoryOpenEat = 29,
        InventoryOpenConstructions = 30,
        InventoryOpenWeapons = 31,
        InventoryOpenArmor = 32,

        DetectWater = 33,
        DetectResource = 34,
        DetectAnimal = 35,
        EquipBow = 36,
        EquipFishingRod = 37,

        PlayerLevelUp = 38,

        TutorialPhase4 = 39,

        CraftStartCraft = 40,
        CraftTakeCrafted = 41,

        EquipBucket = 42,
        EquipMeleeWeapon = 43,
        PlayerUnderwater = 44,

        HasItemToEquip = 45,

        /// <summary>
        /// The values 70 and 71 match HelperEventType's OpenHud and StatsLowEnergy, but
        /// GoalOpenInventory 72 and GoalOpenMap 73 share their numbers with LevelUp5 and
        /// CraftFinished there.
        /// </summary>
        OpenHud = 70,
        StatsLowEnergy = 71,
        GoalOpenInventory = 72,
        GoalOpenMap = 73
    }
}
