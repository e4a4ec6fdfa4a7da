/*
 * Makes the equip hint available when all of these hold: the tutorial is complete, the scene is
 * loaded, the hint is not yet completed, the inventory holds an unequipped equippable item, and
 * the inventory menu is open.
 */
using System.Collections.Generic;
using GALMEZA.Game.DataBase;
using GALMEZA.Game.HelperSystem.Utils;
using GALMEZA.Game.UI;
using GALMEZA.Portable.Singletons;
using UnityEngine.SceneManagement;

namespace GALMEZA.Game.HelperSystem.Conditions
{
    public class ConditionPlayerHasItemToEquip : AbstractHelperCondition
    {
        private string _sceneName;
        /// <summary>
        /// Filled lazily from HelperUtils on the first HasItem call; an empty result is fetched
        /// again on later calls.
        /// </summary>
        private List<int> _itemsToEquipID = new List<int>();
        public ConditionPlayerHasItemToEquip(string sceneName)
        {
            _sceneName = sceneName;
            _messageType = HelperMessageType.HasItemToEquip;
        }

        public override bool IsAvailable()
        {
            // The inventory and UI checks come last, so they run only after the cheaper flag and
            // scene checks pass.
            return AutoSingletonMonoBehaviour<HelperController>.Instance.IsTutorialComplete() &&
                   SceneManager.GetSceneByName(_sceneName).isLoaded &&
                   !AutoSingletonMonoBehaviour<HelperController>.Instance.IsComplete(GetHelperMessageID()) &&
                   HasItem() &&
                   IsInventoryInterface();
        }

        private bool IsInventoryInterface()
        {
            return GameUIManager.Instance.GetController<PlayerCanvasUIController>().GetController<InventoryMenuUIController>().gameObject.activeInHierarchy;
        }

        private bool HasItem()
        {
            bool result = false;
            if (_itemsToEquipID.IsNullOrEmpty())
            {
                _itemsToEquipID = HelperUtils.GetCanEquipItemsID();
            }
            List<InventoryRecord> inventory = DataBaseManager.GameDataBase.GetCachedTableOrCreate<InventoryRecord>();
            if (!inventory.IsNullOrEmpty())
            {
                for (int i = 0; i < inventory.Count; i++)
                {
                    // A record counts only if its Id is in the equippable list and Count exceeds
                    // EquipedCount. Count 3 with EquipedCount 3 gives 0 and is skipped; Count 3
                    // with EquipedCount 1 gives 2 and counts. The loop stops at the first match.
                    result = _itemsToEquipID.Contains(inventory[i].Id) && (inventory[i].Count - inventory[i].EquipedCount) > 0;
                    if (result)
                    {
                        break;
                    }
                }
            }
            // Returns false when the inventory table is null or empty.
            return result;

        }
    }
}
