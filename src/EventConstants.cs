/// <summary>
/// Holds the action names that signals carry and observers compare against, grouped by the signal
/// they travel on. Player and Inventory both define EquipItem with the same text. EventAggregator
/// keeps the two apart only because inventory events get the item ID appended to the key while
/// player events do not.
/// </summary>
public static class EventConstants
{
    public class Craft
    {
        public const string CRAFT_OBJECT = "CompleteCraft";
        public const string CANCEL_CRAFT = "CancelCraft";
        public const string ADD_WORKBENCH = "AddWorkbench";
        public const string REMOVE_WORKBENCH = "RemoveWorkbench";
    }

    public class Player
    {
        public const string GET_LEVEL = "GetLevel";
        public const string INVENTORY_ADD = "InventoryAdd";
        public const string PLACE_ITEM = "PlaceItem";
        public const string EQUIP_ITEM = "EquipItem";
        public const string EAT = "Eat";
        public const string SLEEP = "Sleep";
        public const string TAME = "Tame";
        public const string MADNESS = "Madness";
        public const string FEED = "Feed";
    }

    public class Inventory
    {
        public const string GET_ITEM = "GetItem";
        public const string USE_ITEM = "UseItem";
        public const string EQUIP_ITEM = "EquipItem";
    }

    public class Attack
    {
        public const string ATTACK = "Attack";
    }

    public class UI
    {
        public const string OPEN_MENU = "OpenMenu";
    }
}
