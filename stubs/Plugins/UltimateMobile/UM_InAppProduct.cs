// Stand-in for the Ultimate Mobile plugin's UM_InAppProduct: a store product as the store lists it.
// The host fills the product list (UM_InAppPurchaseManager.InAppProducts) as the plugin's settings would.
using UnityEngine;

public class UM_InAppProduct
{
    public UM_InAppProduct(string id)
    {
        this.id = id;
        DisplayName = id;
        LocalizedPrice = "";
        CurrencyCode = "";
        Texture = new Texture2D(1, 1) { name = id };
    }

    public string id { get; private set; }

    public string DisplayName { get; set; }

    public string LocalizedPrice { get; set; }

    public float ActualPriceValue { get; set; }

    public string CurrencyCode { get; set; }

    public Texture2D Texture { get; set; }
}
