/*
 * Fills the recipe-check panel with one pooled slot per required resource, each showing owned
 * versus needed amounts, and shows either the craft button or a reason why crafting is blocked.
 * Needed amounts are recipe counts times the CraftManager singleton's current multiplier, so the
 * slots must be respawned whenever the multiplier changes. Clicking a resource slot asks the
 * recipes list to show recipes that produce that resource. The button state comes from a
 * CanCraftResult decided elsewhere and passed to SetActiveCraftButton.
 */
using System;
using GALMEZA.Game.DataBase;
using GALMEZA.Portable.Pool;
using GALMEZA.Portable.Singletons;
using GALMEZA.Patterns;
using GALMEZA.Portable.UI;
using UnityEngine;
using UnityEngine.UI;

namespace GALMEZA.Game.Craft.UI
{
    public class CraftCheckUIController : UIController
    {
        /// <summary>
        /// Raised only in the Yes case, after the craft button is shown; null-checked because it
        /// may have no subscribers.
        /// </summary>
        public static event Action OnCraftInfoSet;
        
        [SerializeField] private Transform _resourcesRoot;
        [SerializeField] private GameObject _resourcePrefab;
        
        [Header("Multiplier")]
        [SerializeField]
        private Text TimerText;
        [SerializeField]
        private GameObject NotEnoughtPanel;
        [SerializeField]
        private Text NotEnoughtText;
        [SerializeField]
        private GameObject ActivateButton;

        /// <summary>
        /// Respawns one slot per record under root, or under _resourcesRoot when root is null; e.g.
        /// a record needing 3 of a resource at multiplier 2, with 5 owned, shows "5/6" in red-grey.
        /// </summary>
        public void SpawnRecepies(CraftRecord[] records, Transform root = null)
        {
            if (root == null)
                root = _resourcesRoot;

            // Existing slots are despawned before the null check, so passing null just clears the
            // list.
            SmartPool.Instance.DespawnAll(root);
            if (records == null)
            {
                return;
            }
            foreach (CraftRecord resource in records)
            {
                GameObject go = SmartPool.Instance.Spawn(_resourcePrefab, root, Vector3.one);

                SimpleUISlot slot = go.GetComponent<SimpleUISlot>();
                
                InventoryRecord inventoryRecord =
                    DataBaseManager.GameDataBase.GetRecord<InventoryRecord>(x => x.Id == resource.ResourceId);

                // A missing inventory record is only logged; the slot still spawns and counts the
                // owned amount as 0.
                if (inventoryRecord == null)
                {
                    Debug.Log("Not Found! inventoryRecord.id: " + resource.ResourceId);
                }
                
                string countText = string.Format("{0}/{1}",inventoryRecord == null ? 0 : inventoryRecord.Count
                    ,resource.ResourceCount * Singleton<CraftManager>.Instance.CurrentMultiplier);
                
                slot.Clear();
                slot.Init(countText, DataBaseManager.ToSprite(resource.ResourceId), Color.white);
                // Text turns red-grey when the resource is missing or the owned count is below the
                // multiplied need; an exactly equal count stays white.
                slot.SetTextColor(inventoryRecord == null || inventoryRecord.Count < resource.ResourceCount * Singleton<CraftManager>.Instance.CurrentMultiplier ? Color.red + Color.grey : Color.white);
                
                // The record is passed as callback data and cast back to CraftRecord when the slot
                // is clicked.
                slot.SetCallback((s, obj) =>
                {
                    Singleton<CraftManager>.Instance.RecepiesUiController.CreateSlotsByResult(obj as CraftRecord);                    
                }, resource);
            }
        }

        /// <summary>
        /// Shows the craft button only for Yes; every other handled result hides it and shows the
        /// panel with a red-grey reason, built from the pivot's workbench type or required level
        /// where relevant.
        /// </summary>
        public void SetActiveCraftButton(CraftManager.CanCraftResult state, CraftPivot pivot)
        {
            switch (state)
            {
                case CraftManager.CanCraftResult.Yes:
                    ActivateButton.SetActive(true);
                    NotEnoughtPanel.SetActive(false);

                    if (OnCraftInfoSet != null)
                        OnCraftInfoSet();
                    break;
                case CraftManager.CanCraftResult.Resources:
                    ActivateButton.SetActive(false);
                    NotEnoughtPanel.SetActive(true);
                    NotEnoughtText.enabled = true;
                    NotEnoughtText.text = "Not enought resources.";
                    NotEnoughtText.color = Color.red + Color.gray;
                    break;
                case CraftManager.CanCraftResult.Workbench:
                    ActivateButton.SetActive(false);
                    NotEnoughtPanel.SetActive(true);
                    NotEnoughtText.enabled = true;
                    NotEnoughtText.color = Color.red + Color.gray;
                    // The workbench number is cast to Enums.Workbench, so the message shows the
                    // enum member's name.
                    NotEnoughtText.text = "I need a " + (Enums.Workbench)pivot.WorkbenchType;
                    break;
                case CraftManager.CanCraftResult.PlayerLevel:
                    ActivateButton.SetActive(false);
                    NotEnoughtPanel.SetActive(true);
                    NotEnoughtText.enabled = true;
                    NotEnoughtText.color = Color.red + Color.gray;
                    NotEnoughtText.text = "Level "+pivot.PlayerLevel;
                    break;

                case CraftManager.CanCraftResult.CantCraft:
                    ActivateButton.SetActive(false);
                    NotEnoughtPanel.SetActive(true);
                    NotEnoughtText.enabled = true;
                    NotEnoughtText.color = Color.red + Color.gray;
                    NotEnoughtText.text = "This item can not be created.";
                    break;
                
                default:
                    // Any value outside the five handled results throws.
                    throw new ArgumentOutOfRangeException("state", state, null);
            }
        }

        /// <summary>
        /// Only forwards the delta to CraftManager; the slots are redrawn by
        /// CraftPanelUIController's OnMultiplierChange handler, not here.
        /// </summary>
        public void ChangeMultiplier(int delta)
        {
            Singleton<CraftManager>.Instance.ChangeMultiplier(delta);
        }
        
        /// <summary>
        /// Sets the label verbatim, so callers must format the time.
        /// </summary>
        public void UpdateCraftTime(string text)
        {
            TimerText.text = text;
        }
    }
}
