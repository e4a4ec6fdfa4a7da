/*
 * Hosts the player's inventory and craft panels and keeps the tab buttons in step with whichever
 * panel is shown. The pack-opening panel is a child that can block hiding while it spins.
 */
using UnityEngine;

using GALMEZA.Portable.UI;

using GALMEZA.Game.Craft;
using GALMEZA.Game.Packs;

namespace GALMEZA.Game.UI
{
    public class PlayerCanvasUIController : UIControllerParent
    {
        public PlayerTabsUIController TabsPanel;
        public OpenPackUIController openPackPanel;

        private UIController _activeController;

        /// <summary>
        /// Setting this also selects a tab: the inventory menu selects the inventory tab, and any
        /// other non-null controller selects the craft tab.
        /// </summary>
        private UIController activeController
        {
            get { return _activeController; }
            set
            {
                _activeController = value;
                if (_activeController)
                {
                    TabsPanel.SetButton(_activeController.GetType() == typeof(InventoryMenuUIController) ? TabsPanel.inventoryTab : TabsPanel.craftTab);
                }
            }
        }

        public override T SetActiveController<T>(bool value = true)
        {
            // Routes the base result through activeController so the tabs update, then casts it
            // back to T through object.
            activeController = base.SetActiveController<T>(value);
            return (T)(object)activeController;
        }

        [ContextMenu("Initialize Editor")]
        private void Reset()
        {
            TabsPanel = GetComponentInChildren<PlayerTabsUIController>();
            openPackPanel = GetComponentInChildren<OpenPackUIController>();
        }

        /// <summary>
        /// Initializes each assigned child controller and then hides it, skipping empty list
        /// entries.
        /// </summary>
        public override void Initialize()
        {
            Debug.Log($"[PlayerUIController] -> Initialize");
            foreach (var item in UIControllers)
            {
                if (!item)
                {
                    continue;
                }
                item.Initialize();
                item.SetActive(false);
            }
        }

        public void OpenHud()
        {
            CraftManager.Instance.ActiveWorkbench = null;
            GameUIManager.Instance.SetActiveController<GameCanvasUIController>(true);
        }

        public static event System.Action<bool> OnActivateInventory;
        /// <summary>
        /// On show, re-initializes the panel that was last active. The static event fires on both
        /// show and hide.
        /// </summary>
        public override void OnActivate(bool state)
        {
            if(state)
                if(activeController)
                {
                    activeController.Initialize();
                }

            OnActivateInventory?.Invoke(state);
        }

        public void SetActivePanel(GameObject go)
        {
            var controller = base.SetActiveController(go);
            activeController = controller;
        }

        /// <summary>
        /// Ignored while a pack is spinning; hiding the canvas also hides the pack panel.
        /// </summary>
        public override void SetActive(bool state)
        {
            if(openPackPanel.IsActive())
            {
                return;
            }
            base.SetActive(state);
            if(state == false)
            {
                openPackPanel.SetActive(false);
            }
        }
    }
}
