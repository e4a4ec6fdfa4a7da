/*
 * Passes the static sale percentage to the sale UI on Awake.
 */
using UnityEngine;

public class ShopSaleManager : MonoBehaviour
{
    public static int CurrentSale = 30;

    public ShopSaleUIController _uiController;

    private void Awake()
    {
        _uiController.IndicateSale(CurrentSale);
    }
}
