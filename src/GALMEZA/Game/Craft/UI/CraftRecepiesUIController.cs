/*
 * Builds the list of recipes the player can choose at the current workbench and selects one on
 * request. CreateSlots clears the list and asks CraftManager for recipes matching the active
 * workbench's first balance type, or the null workbench when none is active. It then auto-selects
 * the first recipe and spawns one toggle-grouped button per pivot; clicking a button resets the
 * multiplier and shows that recipe. CreateSlotsByResult runs when a resource slot in the check
 * panel is clicked: it searches all recipes for ones producing that resource and highlights the
 * matching button if one is listed.
 */
using System.Collections.Generic;
using System.Linq;
using GALMEZA.Game.DataBase;
using GALMEZA.Localization;
using static GALMEZA.Portable.Extensions;
using GALMEZA.Game.Person.Level;
using GALMEZA.Patterns;
using GALMEZA.Portable.Singletons;
using GALMEZA.Portable.UI;
using GALMEZA.Portable.UI.Modules;
using UnityEngine;
using UnityEngine.Assertions;

namespace GALMEZA.Game.Craft.UI
{
    public class CraftRecepiesUIController : UIController
    {

        #region Serialized Fields
        [SerializeField]
        public SpawnerUIModule _spawner;
        
        [SerializeField]
        private GameButtonGroup _group;
        #endregion
        
        public void CreateSlots()
        {
            _spawner.Clear();
            _group.Clear();
            
            // Without a PlayerLevelManager instance, the list stays empty after clearing.
            if (!SingletonMonoBehaviour<PlayerLevelManager>.Instance)
            {
				return;
            }
            
            int playerLevel = (int) SingletonMonoBehaviour<PlayerLevelManager>.Instance.GetLevel();
            Debug.Log("[CraftRecepies] -> CreateSlots Level " + playerLevel);
            
            // Pivots sharing a RecepieId belong to one recipe, so a recipe with several results
            // spawns one slot per pivot.
            List<Game.DataBase.CraftPivot> avalible = Singleton<CraftManager>.Instance
                .GetAvalibleRecepies((int) (Singleton<CraftManager>.Instance.ActiveWorkbench != null 
                    ? Singleton<CraftManager>.Instance.ActiveWorkbench.WbBalances.FirstOrDefault().WorkbenchType : Enums.Workbench.Null));

            if (avalible.Count > 0)
            {
                // Auto-selects the first recipe by passing every pivot that has its RecepieId.
                Singleton<CraftManager>.Instance.PanelUiController.SetCraftInfo(avalible
                    .Where(x => x.RecepieId == avalible[0].RecepieId).ToArray());
            }
            
            foreach (CraftPivot recepie in avalible)
            {
                SimpleUISlot slot = _spawner.Spawn();
                _group.Add(slot.GetComponent<GameButton>());

                slot.Clear();
                
                var resultId = DataBaseManager.ToName(recepie.ResultId);
                var sprite = DataBaseManager.ToSprite(resultId);
                // Recipes above the player's level stay clickable but are tinted grey, e.g. a
                // level 5 recipe for a level 3 player.
                var color = recepie.PlayerLevel <= playerLevel ? Color.white : Color.grey;
                var text = LocalizationManager.GetItemName(resultId);
                
                slot.Init(text, sprite , color);
                
                slot.SetCallback((s, obj) =>
                {
                    // The multiplier resets to 1 before the recipe is shown, so its slots start at
                    // base amounts.
                    Singleton<CraftManager>.Instance.CurrentMultiplier = 1;
                    Singleton<CraftManager>.Instance.PanelUiController.SetCraftInfo(avalible
                        .Where(x => x.RecepieId == recepie.RecepieId).ToArray());
                }, recepie);
                
                slot.BackdroundColor = color;
            }
        }

        public void CreateSlotsByResult(CraftRecord craftRecord)
        {
            List<CraftPivot> avalible = Singleton<CraftManager>.Instance.GetAllRecepies();
            // Keeps only recipes whose result is the clicked resource; when several match, only
            // the first one's pivots are shown.
            avalible.RemoveAll(pivot => pivot.ResultId != craftRecord.ResourceId);
            
            if (avalible.Count > 0)
            {
                CraftPivot[] array = avalible.Where(x => x.RecepieId == avalible[0].RecepieId).ToArray();
                
                Singleton<CraftManager>.Instance.PanelUiController.SetCraftInfo(array);
                
                // Each spawned slot's click data is cast to CraftPivot; a matching listed slot is
                // toggled on, otherwise the group is cleared so that no button stays selected.
                SimpleUISlot craftRecepieSlot  = _spawner.GetSlot(x => ((CraftPivot) x.OnClickData).ResultId == craftRecord.ResourceId);
                
                if (craftRecepieSlot)
                {
                    _group.SetActiveToggle(craftRecepieSlot.GetComponent<GameButton>());
                }
                else
                {
                    _group.Clear();
                }
            }
            else
            {
                // No recipe produces this resource, so the cannot-craft view is shown.
                Singleton<CraftManager>.Instance.PanelUiController.SetCraftInfoUnable(craftRecord);
            }
        }
        
        /// <summary>
        /// Initializing rebuilds the list from scratch.
        /// </summary>
        public override void Initialize()
        {
            CreateSlots();
        }
    }
}
