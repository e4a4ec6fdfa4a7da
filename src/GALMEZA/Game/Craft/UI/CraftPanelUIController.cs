/*
 * Drives the craft panel: it chooses which child controller is visible (recipe check, progress or
 * none) along with the take panel, and it fills the result slots, name and description for the
 * selected recipe. The recipe list calls SetCraftInfo with all pivots that share a recipe id. That
 * array is stored in _activePivot and is later passed to StartCraft and reused to recompute time
 * when the multiplier changes. While CraftManager has an active craft, that craft's stored pivots
 * and state override whatever is passed in.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GALMEZA.Game.DataBase;
using GALMEZA.Localization;
using GALMEZA.Portable.Pool;
using GALMEZA.Portable.Singletons;
using GALMEZA.Patterns;
using GALMEZA.Portable.UI;
using UnityEngine;
using UnityEngine.UI;

namespace GALMEZA.Game.Craft.UI
{
    public partial class CraftPanelUIController : UIControllerParent
    {

        /// <summary>
        /// Panel modes; CantCraft is accepted by SetState but changes nothing on screen.
        /// </summary>
        public enum CraftStates
        {
        
            None,   
            Recipie,
            Progress,
            Take,
            CantCraft
        }

        #region Serialized Fields
        [SerializeField]
        private CraftCheckUIController checkPanelController;
        [SerializeField]
        public CraftProgressUIConroller craftProgressController;

        [SerializeField] private Transform _resultsRoot;
        [SerializeField] private GameObject _resourcePrefab;
        private List<SimpleUISlot> _resultSlots = new List<SimpleUISlot>();
        
        #endregion
        
        /// <summary>
        /// Pivots of the currently shown recipe, one per result; can be null or empty when nothing
        /// is selected.
        /// </summary>
        private CraftPivot[] _activePivot;
        
        #region Description
        [Header("Description")]
        [SerializeField] private Text PanelName;
        [SerializeField] private Text DescriptionText;
        #endregion

        #region Take

        [Space(10)] 
        public GameObject TakePanel;
        #endregion

        public override void Initialize()
        {
            base.Initialize();
            SetState(CraftStates.None);
        }

        /// <summary>
        /// The handler is attached only while enabled, and OnDisable detaches it, so a disabled
        /// panel is not redrawn on multiplier changes.
        /// </summary>
        private void OnEnable()
        {
            CraftManager.OnMultiplierChange += UpdateResourcesSlots;
        }

        private void OnDisable()
        {
            CraftManager.OnMultiplierChange -= UpdateResourcesSlots;
        }

        /// <summary>
        /// Redraws slots from the stored pivots, then shows the first pivot's time times the
        /// factor, e.g. Time 30 at factor 3 prints "90"; _activePivot must hold at least one pivot,
        /// since First throws otherwise.
        /// </summary>
        public void UpdateResourcesSlots(int factor)
        {
            SetCraftInfo(_activePivot);
            
            checkPanelController.UpdateCraftTime((_activePivot.First().Time * factor).ToString());
        }
        
        /// <summary>
        /// Stores the pivots, then either mirrors the active craft or shows the passed recipe; a
        /// recipe with two results arrives as two pivots with the same RecepieId.
        /// </summary>
        public void SetCraftInfo(CraftPivot[] pivot)
        {
            Debug.LogWarning("[CraftUIController] SetCraftInfo " + (pivot == null ? "Null" :
                                                                        "Count: " + pivot.Length + " Id: " + pivot.FirstOrDefault().RecepieId));

            _activePivot = pivot;
            
            // With an active craft, _activePivot is still overwritten by the argument, but the
            // display uses the craft's own pivots and state, and the name and description keep
            // their previous text.
            if (Singleton<CraftManager>.Instance.HasActiveCraft)
            {
                SetState(Singleton<CraftManager>.Instance.ActiveCraftingData.CraftState);
                
                SpawnResults(Singleton<CraftManager>.Instance.ActiveCraftingData.CraftingPivots);
                
                CreateRecipeSlots(Singleton<CraftManager>.Instance.ActiveCraftingData.CraftingPivots);

                Debug.Log("[CraftUIController] Try set info with active craft.");
                Debug.Log("ActiveCraftingData: " + Singleton<CraftManager>.Instance.ActiveCraftingData);
                Debug.Log("ActiveWorkbench: " + Singleton<CraftManager>.Instance.ActiveWorkbench);
                
                return;
            }

            // Result and recipe slots are redrawn before the empty check, so a null or empty array
            // clears them.
            SpawnResults(pivot);
            
            CreateRecipeSlots(pivot);
            
            // With no pivots, both child controllers and the take panel are hidden and the name is
            // blanked, while the description keeps its old text.
            if (pivot == null || pivot.Length == 0)
            {
                SetState(CraftStates.None);
                if (PanelName)
                    PanelName.text = string.Empty;
                return;
            }
            
            SetState(CraftStates.Recipie);
            
            // Name and description come from the first pivot's result only.
            if (PanelName)
                PanelName.text = Base.InsertSymbol(
                    LocalizationManager.GetItemName(DataBaseManager.ToName(pivot[0].ResultId)), ' ');

            InitializeDescription(DataBaseManager.ToName(pivot[0].ResultId));
        }
        
        /// <summary>
        /// Shows a resource that no recipe produces: one result slot, no recipe slots, its name and
        /// description, and the check panel with the cannot-craft message; it does nothing during
        /// an active craft and leaves _activePivot unchanged.
        /// </summary>
        public void SetCraftInfoUnable(CraftRecord result)
        {
            if (Singleton<CraftManager>.Instance.HasActiveCraft)
            {
                Debug.Log("[CraftUIController] Try set info with active craft.");
                return;
            }
            
            // This temporary pivot has count 1, so the label appears only when the multiplier is
            // above 1.
            SpawnResults(new CraftPivot {ResultCount = 1, ResultId = result.ResourceId});
            
            CreateRecipeSlots(null);
            
            InitializeName(result.ResourceId);
            
            InitializeDescription(DataBaseManager.ToName(result.ResourceId));
            
            // The empty pivot is not read in the CantCraft case, which sets a fixed message.
            checkPanelController.SetActiveCraftButton(CraftManager.CanCraftResult.CantCraft, new CraftPivot());
            
            SetState(CraftStates.Recipie);
        }

        public void InitializeName(int ResourceId)
        {
            if (PanelName)
                PanelName.text = Base.InsertSymbol(
                    LocalizationManager.GetItemName(DataBaseManager.ToName(ResourceId)), ' ');
        }
        public void InitializeDescription(string recordName)
        {
            if (DescriptionText)
                DescriptionText.text = LocalizationManager.GetValueWithinCategory("Description.", DataBaseManager.ClearName(recordName));
        }
        
        
        /// <summary>
        /// Clears _resultsRoot and spawns one slot per pivot; a null argument only clears. The
        /// label is "x" plus count times multiplier when that product exceeds 1, e.g. count 2 at
        /// multiplier 3 shows "x6", while count 1 at multiplier 1 shows nothing.
        /// </summary>
        public void SpawnResults(params CraftPivot[] pivots)
        {
            SmartPool.Instance.DespawnAll(_resultsRoot);

            if (pivots == null)
            {
                return;
            }
            
            foreach (CraftPivot resultSlot in pivots)
            {
                GameObject go = SmartPool.Instance.Spawn(_resourcePrefab, _resultsRoot, Vector3.one);

                SimpleUISlot slot = go.GetComponent<SimpleUISlot>();
                _resultSlots.Add(slot);
                
                slot.Clear();
                slot.Init(resultSlot.ResultCount * Singleton<CraftManager>.Instance.CurrentMultiplier> 1 ? "x" + resultSlot.ResultCount * Singleton<CraftManager>.Instance.CurrentMultiplier :string.Empty, 
                    DataBaseManager.ToSprite(resultSlot.ResultId), Color.white);
                // Result slots get a transparent background, unlike recipe-list slots, which are
                // tinted by level.
                slot.BackdroundColor = Color.clear;
            }
        }

        /// <summary>
        /// None and Take call SetActiveController with no controller; Recipie and Progress pass the
        /// check or progress controller; only Take shows TakePanel.
        /// </summary>
        public void SetState(CraftStates craftState)
        {
            Debug.Log("[CraftProgressUIController] -> Set State " + craftState);
            
            switch (craftState)
            {
                case CraftStates.None:
                    SetActiveController();
                    TakePanel.SetActive(false);
                    break;
                case CraftStates.Recipie:
                    SetActiveController(checkPanelController);
                    TakePanel.SetActive(false);
                    break;
                case CraftStates.Progress:
                    SetActiveController(craftProgressController);
                    TakePanel.SetActive(false);
                    break;
                case CraftStates.Take:
                    SetActiveController();
                    TakePanel.SetActive(true);
                    break;
                // Leaves every panel exactly as it was.
                case CraftStates.CantCraft:
                    break;
                default:
                    throw new ArgumentOutOfRangeException("craftState", craftState, null);
            }
        }

        public void TakeCrafted()
        {
            Singleton<CraftManager>.Instance.TakeCrafted();
        }

        /// <summary>
        /// Starts crafting with the pivots last given to SetCraftInfo, even if an active craft was
        /// being displayed at the time.
        /// </summary>
        public void StartCraft()
        {
            Singleton<CraftManager>.Instance.StartCraft(_activePivot);
        }

        public void CancelCraft()
        {
            Singleton<CraftManager>.Instance.CancelCraft();
        }

        public void AccelerateCraft()
        {
            Singleton<CraftManager>.Instance.AccelerateCraft();
        }
    }
}
