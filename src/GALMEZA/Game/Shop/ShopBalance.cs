/*
 * One reward row of a shop offer; ShopManager runs the action whose key its ShopKey contains.
 */
namespace GALMEZA.Game.Shop
{
    public class ShopBalance
    {
        public int ShopId { get; set; }
        public string ItemName { get; set; }
        public int ItemCount { get; set; }
        public float Chance { get; set; }
        public string ShopKey { get; set; }
    }
}
