/*
 * A purchasable offer row; its ShopName is compared with the store product id to find the ShopId.
 */
namespace GALMEZA.Game.Shop
{
    public class ShopPivot 
    {
        public int ShopId { get; set; }
        public string ShopName { get; set; }
        public int Cost { get; set; }
        public int SaleCost { get; set; }
        public int MultipleBuy { get; set; }
        public string Description { get; set; }
    }
}
