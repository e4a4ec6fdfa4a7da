/*
 * Closing the shop switches the active UI controller back to the game canvas.
 */
using GALMEZA.Game.UI;
using GALMEZA.Portable.UI;
using UnityEngine;

public class ShopCanvasUIController : UIControllerParent
{
    public void CloseShop()
    {
        GameUIManager.Instance.SetActiveController<GameCanvasUIController>();
    }
}
