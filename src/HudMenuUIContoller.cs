/*
 * Opens HUD menus: each Open method passes null to its button's indicator when one is assigned,
 * then activates a canvas controller and a menu inside it through GameUIManager. Activating the
 * HUD reports OpenGameMenu to the helper system.
 */
using GALMEZA.Game.Craft.UI;
using GALMEZA.Game.HelperSystem;
using GALMEZA.Game.Inventory;
using GALMEZA.Game.Shop.UI;
using GALMEZA.Game.UI;
using GALMEZA.Patterns;
using GALMEZA.Portable.Singletons;
using GALMEZA.Portable.UI;
using UnityEngine;
using UnityEngine.UI;


public class HudMenuUIContoller : UIController
{
	public GameObject[] buttons;
	public GameButtonIndicator Inventory;
	public GameButtonIndicator Craft;
	public GameButtonIndicator Map;
	public GameButtonIndicator Shop;

	public override void OnActivate(bool state)
	{
		base.OnActivate(state);
		if (state) {
			AutoSingletonMonoBehaviour<HelperController>.Instance.EventListener.
				ReportEvent(HelperEventType.OpenGameMenu);
		}
	}

	public void OpenInventoryMenu()
	{
		if (Inventory) {
			Inventory.Indicate(null);
		}
		GameUIManager.Instance
			.SetActiveController<PlayerCanvasUIController>(true)
			.SetActiveController<InventoryMenuUIController>(true);

	}

	public void OpenCraftMenu()
	{
		if (Craft) {
			Craft.Indicate(null);
		}
		GameUIManager.Instance
		.SetActiveController<PlayerCanvasUIController>(true)
			.SetActiveController<CraftingMenuUIController>(true);
	}

	public void OpenShopMenu()
	{
		if (Shop) {
			Shop.Indicate(null);
		}
		GameUIManager.Instance
		.SetActiveController<ShopCanvasUIController>(true)
		.SetActiveController<ShopMenuUIController>(true);
	}

	public void OpenBuildMenu()
	{
		// Unlike the other Open methods, the game canvas is fetched with GetController rather than
		// activated before its build menus are.
		GameUIManager.Instance.GetController<GameCanvasUIController>()
			.SetActiveController<BuildMenuUIController>(true)
			.SetActiveController<BuildRecepiesUIController>(true);

	}
}
