/*
 * Parent of the crafting screens. It initializes each child controller, raises OnCraftActivate
 * whenever the menu is activated, and clears CraftManager's active workbench when it is disabled.
 */
using System;
using GALMEZA.Patterns;
using GALMEZA.Portable.UI;
using UnityEngine;

namespace GALMEZA.Game.Craft.UI
{
    public class CraftingMenuUIController : UIControllerParent
    {
        public static event Action OnCraftActivate;

        private void OnDisable()
        {
            if (Singleton<CraftManager>.Instance)
            {
                Singleton<CraftManager>.Instance.ActiveWorkbench = null;
            }
        }
        
        public override void OnActivate(bool state)
        {
            base.OnActivate(state);

            if (state)
            {
                if (OnCraftActivate != null)
                    OnCraftActivate();
            }
        }

        /// <summary>
        /// Initializes only the children and does not call base.Initialize.
        /// </summary>
        public override void Initialize()
        {
            foreach (var controller in UIControllers)
            {
                controller.Initialize();   
            }
        }
    }
}
