/*
 * Runs crafting at workbenches. It checks whether a recipe can be crafted, takes the ingredients
 * from the inventory, saves a CraftingData record keyed by the active workbench's handler id, and
 * drives a coroutine that shows progress until the craft is done. The player then takes the
 * results into the inventory, cancels for a refund, or spends soft currency to pull the end time
 * forward. Choosing a workbench through GameWorkbench.OnSetActive, or loading a save, reloads the
 * stored record for that workbench and resumes any craft in progress. Static events report
 * multiplier changes, finished crafts and taken items.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using GALMEZA.Game.Craft.UI;
using GALMEZA.Game.DataBase;
using GALMEZA.Game.Inventory;
using GALMEZA.Game.Person.Level;
using GALMEZA.Game.SaveLoadModule;
using GALMEZA.Game.Shop;
using GALMEZA.Game.Tips;
using GALMEZA.Game.UI;
using GALMEZA.Patterns;
using GALMEZA.Portable.Singletons;
using GALMEZA.Services.Analytics;
using UnityEngine;
using Zenject;

namespace GALMEZA.Game.Craft {
    public class CraftManager : Singleton<CraftManager> {
        /// <summary>
        /// Result of CanCraft. The checks run in the order PlayerLevel, Workbench, Resources, and
        /// only the first one that fails is reported; CanCraft never returns CantCraft.
        /// </summary>
        public enum CanCraftResult {
            Yes,
            Resources,
            Workbench,
            PlayerLevel,
            CantCraft
        }
        /// <summary>
        /// When true, CanCraft and HasEnoughResources report success without looking at level,
        /// workbench or inventory, while DiscardResources still changes the counts.
        /// </summary>
        public static bool TestMode = false;

        [SerializeField] public CraftRecepiesUIController RecepiesUiController;
        [SerializeField] public CraftPanelUIController PanelUiController;
        GameWorkbench _activeWorkbench;
        /// <summary>
        /// Handle of the running Craft coroutine, or null when none runs; it is kept so the
        /// coroutine can be stopped before another one starts.
        /// </summary>
        IEnumerator _crafting;
        /// <summary>
        /// Cached record for CurrentInstanceId. Null means ActiveCraftingData queries the database
        /// again on its next read.
        /// </summary>
        CraftingData _craftingData;
        /// <summary>
        /// How many times the recipe is crafted at once; both ingredients and results are
        /// multiplied by it, and the setter and ChangeMultiplier keep it at 1 or more.
        /// </summary>
        int _multiplier = 1;
        public static event Action<int> OnMultiplierChange;
        public static event Action OnCraftFinished;
        public static event Action OnTakeItem;
        [Inject] CraftSignal _craftSignal;
        /// <summary>
        /// Key of the saved craft: the workbench's InstanceSave handler id, or 0 with no workbench,
        /// so every craft made without a workbench is stored under id 0.
        /// </summary>
        public int CurrentInstanceId => ActiveWorkbench != null ? ActiveWorkbench.InstanceSave.HandlerId : 0;

        public GameWorkbench ActiveWorkbench {
            get => _activeWorkbench;
            // Switching workbench reloads that workbench's saved craft. A running one resumes with
            // its stored multiplier and pivots; otherwise the coroutine of the previous workbench
            // is stopped, the multiplier is reset and the panel is cleared. The recipe slots are
            // rebuilt in both cases.
            set {
                _activeWorkbench = value;
                _craftingData = LoadData (CurrentInstanceId);

                if (HasActiveCraft) {
                    CurrentMultiplier = ActiveCraftingData.Multiplier;
                    PanelUiController.SetCraftInfo (ActiveCraftingData.CraftingPivots);
                    StartCraftCoroutine (ActiveCraftingData);
                } else {
                    if (_crafting != null) {
                        StopCoroutine (_crafting);
                        _crafting = null;
                    }
                    CurrentMultiplier = 1;
                    PanelUiController.SetCraftInfo (null);
                }
                 
                RecepiesUiController.CreateSlots ();
            }
        }

        
        public void Start () {
            // Clears the HUD craft indicator at start; UpdateGameUI and
            // UpdateIdicatiorOnCraftFinished set it again later.
            GameUIManager.Instance.GetController<GameCanvasUIController> ().GetController<HudMenuUIContoller> ().Craft.Indicate (null);
        }

        public void OnEnable () {
            // Each subscription here is removed in OnDisable, so a disabled manager gets no level,
            // workbench, load or finish callbacks.
            PlayerLevelManager.OnLevelUp += UpdateGameUI;
            GameWorkbench.OnSetActive += SetActiveWorkbench;
            SaveController.OnLoad += ListenLoad;
            OnCraftFinished += UpdateIdicatiorOnCraftFinished;
        }

        public void OnDisable () {
            PlayerLevelManager.OnLevelUp -= UpdateGameUI;
            GameWorkbench.OnSetActive -= SetActiveWorkbench;
            SaveController.OnLoad -= ListenLoad;
            OnCraftFinished -= UpdateIdicatiorOnCraftFinished;
        }

        void ListenLoad (int id) {
            // After a save load, re-reads the record for the current workbench (the id argument is
            // not used) and resumes the craft or clears the panel, as the ActiveWorkbench setter
            // does.
            _craftingData = LoadData (CurrentInstanceId);

            if (HasActiveCraft) {
                CurrentMultiplier = ActiveCraftingData.Multiplier;
                PanelUiController.SetCraftInfo (ActiveCraftingData.CraftingPivots);
                StartCraftCoroutine (ActiveCraftingData);
            } else {
                CurrentMultiplier = 1;
                PanelUiController.SetCraftInfo (null);
            }
        }

        /// <summary>
        /// Handler for GameWorkbench.OnSetActive: opens the player canvas and the crafting menu,
        /// then assigns the workbench, which loads its craft state.
        /// </summary>
        public void SetActiveWorkbench (GameWorkbench gwb) {
            GameUIManager.Instance.SetActiveController<PlayerCanvasUIController> (true)
                .SetActiveController<CraftingMenuUIController> (true);
      
            ActiveWorkbench = gwb;
        }
       
    
        
        public void UpdateIdicatiorOnCraftFinished () {
            // Marks the HUD craft button with "!" when a craft completes, and does nothing if
            // there is no GameUIManager instance.
            if (GameUIManager.Instance)
            {
                GameUIManager.Instance.GetControllerRecursive<HudMenuUIContoller>().Craft.Indicate("!");
            }
        }


        public void UpdateGameUI (float level) {
            // The float level is truncated, so 5.7 counts as 5.
            var lvl = (int)level;
            // Counts the recipes unlocked at exactly this level: recipes with PlayerLevel <= lvl,
            // minus those with PlayerLevel <= lvl - 1. For example, 12 at level 5 and 10 at level
            // 4 gives 2 on the HUD; a result of 0 clears the indicator and skips rebuilding the
            // slots.
            var recepieCount = GetAvalibleRecepiesByLevel (lvl).Count - GetAvalibleRecepiesByLevel(lvl - 1).Count;
            
            if (GameUIManager.Instance)
            {
                GameUIManager.Instance.GetControllerRecursive<HudMenuUIContoller>().Craft.Indicate(recepieCount > 0 ? recepieCount.ToString():null);
            }
            
            if (recepieCount > 0) {
                RecepiesUiController.CreateSlots ();
            }

        }

        public List<CraftPivot> GetAllRecepies () => DataBaseManager.BalanceDataBase.GetCachedTableOrCreate<CraftPivot>().ToList ();

        /// <summary>
        /// Recipe rows whose WorkbenchType equals wbType. The default 0 is the type that CanCraft
        /// lets through with no workbench check.
        /// </summary>
        public List<CraftPivot> GetAvalibleRecepies (int wbType = 0) {
            return DataBaseManager.BalanceDataBase.GetRecords<CraftPivot, CraftPivot> (x => x.WorkbenchType == wbType).ToList ();
        }

        /// <summary>
        /// Static so that UpdateGameUI can compare two levels; the default 100 takes every recipe
        /// with PlayerLevel up to 100.
        /// </summary>
        public static List<CraftPivot> GetAvalibleRecepiesByLevel (int playerLevel = 100) {
            return DataBaseManager.BalanceDataBase.GetRecords<CraftPivot, CraftPivot> (x => x.PlayerLevel <= playerLevel).ToList ();
        }

        public int CurrentMultiplier {
            get => _multiplier;
            set {
                // Unity's Clamp returns the minimum when the value is below it, so this keeps the
                // multiplier at 1 or more: 0 or -3 become 1, and 5 stays 5. The setter does not
                // raise OnMultiplierChange.
                _multiplier = Mathf.Clamp (value, 1, value);
            }
        }

        /// <summary>
        /// Adds delta, raises any result below 1 to 1, then tells listeners; for example, from 2 a
        /// delta of -5 gives 1. Only this method raises OnMultiplierChange.
        /// </summary>
        public int ChangeMultiplier (int delta) {
            _multiplier += delta;
            if (_multiplier < 1) _multiplier = 1;
            OnMultiplierChange?.Invoke (_multiplier);
            return _multiplier;
        }

        /// <summary>
        /// Stops the running craft, refunds the stored ingredients with the saved multiplier (isAdd
        /// true adds them back), deletes the saved record and returns the panel to recipe view. It
        /// needs a running coroutine, and Craft clears _crafting when it finishes, so a craft
        /// waiting in the Take state is not cancelled here.
        /// </summary>
        public void CancelCraft () {
            if (_crafting == null) {
                Debug.LogError ("Craft Not Started");
                return;
            }

            StopCoroutine (_crafting);

            if (ActiveCraftingData != null)
            {
                DiscardResources(ActiveCraftingData.Records, ActiveCraftingData.Multiplier, true);
                DeleteData(ActiveCraftingData);
            }

            _craftingData = null;
            _crafting = null;

            PanelUiController.SetState (CraftPanelUIController.CraftStates.Recipie);
        }

        public CanCraftResult CanCraft (CraftPivot[] pivots, CraftRecord[] craftRecords)
        {
            // pivots[0] stands for the whole recipe, so pivots must not be empty. A WorkbenchType
            // of 0 skips the workbench check; any other type must match the first balance entry of
            // the active workbench.
            if (TestMode) { return CanCraftResult.Yes; }
            if (pivots[0].PlayerLevel > (int)SingletonMonoBehaviour<PlayerLevelManager>.Instance.GetLevel())
                return CanCraftResult.PlayerLevel;

            if (pivots[0].WorkbenchType != 0) {
                if (!ActiveWorkbench || pivots[0].WorkbenchType != (byte)ActiveWorkbench.WbBalances[0].WorkbenchType)
                    return CanCraftResult.Workbench;
            }

            if (!HasEnoughResources (craftRecords, CurrentMultiplier))
                return CanCraftResult.Resources;

            return CanCraftResult.Yes;
        }

        /// <summary>
        /// Every ingredient needs ResourceCount * multiplier in its inventory row, and an
        /// ingredient with no inventory row fails the check. For example, 3 per craft at multiplier
        /// 2 needs a Count of 6 or more.
        /// </summary>
        public static bool HasEnoughResources (CraftRecord[] craftRecords, int multiplier) {
            if (TestMode) { return true; }
            foreach (CraftRecord craftRecord in craftRecords) {
                var rec = DataBaseManager.GameDataBase.GetRecord<InventoryRecord, InventoryRecord> (rec => rec.Id == craftRecord.ResourceId);

                if (rec == null || rec.Count < craftRecord.ResourceCount * multiplier)
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Subtracts ResourceCount * multiplier from each ingredient's inventory row, or adds it
        /// when isAdd is true: 3 * 2 * -1 subtracts -6, which gives 6 back. Ingredients with no
        /// inventory row are skipped.
        /// </summary>
        public static void DiscardResources (CraftRecord[] craftRecords, int multiplier, bool isAdd = false) {
            foreach (CraftRecord craftRecord in craftRecords) {
                var rec = DataBaseManager.GameDataBase.GetRecord<InventoryRecord, InventoryRecord> (rec => rec.Id == craftRecord.ResourceId);

                if (rec != null) {
                    rec.Count -= craftRecord.ResourceCount * multiplier * (isAdd ? -1 : 1);
                }
            }
        }

        public void StartCraft (CraftPivot[] pivots) {
            // The recipe's ingredient rows, found by the first pivot's RecepieId.
            var records = DataBaseManager.BalanceDataBase.GetRecords<CraftRecord, CraftRecord> (rec => rec.RecepieId == pivots[0].RecepieId);
            var canCraft = CanCraft (pivots, records);

            if (canCraft != CanCraftResult.Yes) {
                // PlayerLevel, and any other non-Yes result, shows the level tip.
                AutoSingletonMonoBehaviour<TipsManager>.Instance.AddTip (
                    canCraft == CanCraftResult.Resources ? "Not enought resources!" :
                    canCraft == CanCraftResult.Workbench ? "I need a " + (Enums.Workbench)pivots[0].WorkbenchType :
                    "Level " + pivots[0].PlayerLevel);
                return;
            }

            // Ingredients are removed when the craft starts, which is why CancelCraft refunds
            // them.
            DiscardResources (records, CurrentMultiplier);

            // The record stores the multiplier and the start time, so a later load resumes with
            // the same amounts.
            _craftingData = new CraftingData (CurrentInstanceId, pivots[0].RecepieId, pivots[0].Time, CurrentMultiplier, TimeManager.CurrentDateTime);
            SaveData (_craftingData);

            StartCraftCoroutine (_craftingData);
        }

        /// <summary>
        /// Keeps at most one Craft coroutine running: one already running is stopped and the panel
        /// state reset before the new one starts.
        /// </summary>
        public void StartCraftCoroutine (CraftingData data) {
            Debug.Log ($"[CraftManager] -> StartCraftCoroutine {data}");

            if (_crafting != null) {
                StopCoroutine (_crafting);
                _crafting = null;
                PanelUiController.SetState (CraftPanelUIController.CraftStates.None);
            }
            _crafting = Craft (data);

            StartCoroutine (_crafting);
        }

        /// <summary>
        /// Coroutine that shows the results and the progress, polling data.Progress each frame
        /// until it reaches 1. At the end it switches the panel to Take, resets the multiplier to
        /// 1, raises OnCraftFinished and clears _crafting. The record stays saved until TakeCrafted
        /// deletes it.
        /// </summary>
        public IEnumerator Craft (CraftingData data = null) {
            if (data == null) {
                Debug.LogWarning ("[CraftManager] -> Craft  With All Data");
                yield break;
            }

            Debug.Log ($"[CraftManager] -> CraftProgress: {data.IsInitialized}");

            PanelUiController.SpawnResults (data.CraftingPivots);
            PanelUiController.SetState (CraftPanelUIController.CraftStates.Progress);

            while (data.Progress < 1) {
                PanelUiController.craftProgressController.UpdateCraftProgress (data.CurrentTime.TotalSeconds, data.TotalTime.TotalSeconds);
                yield return null;
            }

            PanelUiController.SetState (CraftPanelUIController.CraftStates.Take);

            CurrentMultiplier = 1;

            OnCraftFinished?.Invoke ();

            _crafting = null;
        }

        /// <summary>
        /// Moves the finished results into the inventory: each pivot gives ResultCount * Multiplier
        /// of its ResultId, so 2 per craft at multiplier 3 gives 6. If the inventory cannot hold
        /// them all, the record is kept and the player can take them later.
        /// </summary>
        public void TakeCrafted () {
            if (ActiveCraftingData == null) {
                Debug.LogError ("[CraftManager] Try to take null item;");
                return;
            }

            var pivots = ActiveCraftingData.CraftingPivots;
            Debug.LogWarning ($"[CraftManager] -> TakeCrafted {pivots.Length}");
            var recs = new List<InventoryRecord> (pivots.Length);

            for (int i = 0; i < pivots.Length; i++) {
                recs.Add (new InventoryRecord {
                    Count = pivots[i].ResultCount * ActiveCraftingData.Multiplier,
                        Id = pivots[i].ResultId,
                        Name = DataBaseManager.ToName (pivots[i].ResultId)
                });

                Debug.LogWarning ($"[CraftManager] -> TakeCrafted {recs[i]}");

                AnalyticsService.SendEvent ("Craft", "Finished", recs[i].Name);
            }

            //инвентарь переполнен
            if (!Singleton<InventoryManager>.Instance.CanAddInventoryRecords (recs)) {
                AutoSingletonMonoBehaviour<TipsManager>.Instance.AddTip ("Inventory is full!");
                return;
            }

            // Items the inventory could not place are only logged.
            var extra = Singleton<InventoryManager>.Instance.AddInventoryRecords (recs);
            if (extra != null && extra.Count > 0) Debug.LogWarning ($"[CraftManager] -> TakeCrafted  Extra{extra.Count}");

            // The record is deleted only after the items are added, and the cache is cleared so
            // that ActiveCraftingData queries again.
            DeleteData (ActiveCraftingData);
            _craftingData = null;

            // Fires one craft signal per result item, with its id and count.
            foreach (var r in recs) _craftSignal?.Fire (EventConstants.Craft.CRAFT_OBJECT, r.Id.ToString (), r.Count.ToString ());
            OnTakeItem?.Invoke ();

            PanelUiController.SetState (CraftPanelUIController.CraftStates.Recipie);
            // Shows the same recipe again so it can be repeated.
            PanelUiController.SetCraftInfo (pivots);
        }

        public void AccelerateCraft () {
            // Spends one unit of soft currency per second of CurrentTime to move EndTime earlier,
            // then restarts the coroutine. With 0 soft it shows the shop error and changes
            // nothing.
            int soft = Wallet.GetCurrency ("SOFT");
            //Ошибка - нет софт валюты
            if (soft == 0) {
                ShopManager.SetSoftError ();
                return;
            }

            if (_crafting == null) {
                Debug.LogError (" AccelerateCraft (_crafting == null) ");
                return;
            }

            Debug.LogWarning ($"TOTAL SEC: {ActiveCraftingData.CurrentTime.TotalSeconds}");

            //софт не покрывает всё время
            if (ActiveCraftingData.CurrentTime.TotalSeconds > soft) {
                AnalyticsService.SendEvent ("Craft", "Acceleration: ", soft.ToString ());
                // Partial cover: with CurrentTime at 120 s and 50 soft, all 50 is spent and
                // EndTime moves 50 s earlier.
                ActiveCraftingData.EndTime = ActiveCraftingData.EndTime.AddSeconds (-soft);
                Wallet.Spend ("SOFT", soft);
            } else //покрывает
            {
                AnalyticsService.SendEvent ("Craft", "Acceleration: ", ((int)ActiveCraftingData.CurrentTime.TotalSeconds).ToString ());
                // Full cover: with CurrentTime at 30.7 s and 50 soft, 30 is spent because the int
                // cast drops the fraction, and EndTime moves back the full 30.7 s.
                Wallet.Spend ("SOFT", Mathf.Abs ((int)ActiveCraftingData.CurrentTime.TotalSeconds));
                CraftingData p = ActiveCraftingData;
                p.EndTime = p.EndTime.AddSeconds (-ActiveCraftingData.CurrentTime.TotalSeconds);
            }

            // Restarts the coroutine so the progress loop runs on the changed EndTime.
            StopCoroutine (_crafting);
            _crafting = Craft (ActiveCraftingData);

            StartCoroutine (_crafting);
        }

        /// <summary>
        /// Loads the record for the current workbench on first read. While there is none, the field
        /// stays null and every read queries the database again.
        /// </summary>
        public CraftingData ActiveCraftingData {
            get {
                if (_craftingData == null) {
                    _craftingData = LoadData (CurrentInstanceId);
                }

                return _craftingData;
            }
        }

        /// <summary>
        /// A loaded record counts as an active craft only when IsInitialized is set.
        /// </summary>
        public bool HasActiveCraft => ActiveCraftingData != null && ActiveCraftingData.IsInitialized;

        void SaveData (CraftingData data) {
            if (data == null) {
                Debug.LogError ("[CraftManager] -> SaveGameFiles Data NULL");
                return;
            }

            Debug.LogWarning ("[CraftManager] -> SaveGameFiles Data!");

            DataBaseManager.GameDataBase.InsertOrReplaceCache (data);
        }

        void DeleteData (CraftingData data) {
            if (data == null) Debug.LogError ("[CraftManager] -> Delete Data All");

            DataBaseManager.GameDataBase.RemoveRecord (data);
        }

        /// <summary>
        /// Finds the saved craft whose InstanceId matches; callers treat null as no craft.
        /// </summary>
        public CraftingData LoadData (int instanceId) {
            Debug.LogWarning ("[CraftManager] -> LoadData!");
            return DataBaseManager.GameDataBase.GetRecord<CraftingData, CraftingData> (x => x.InstanceId == instanceId);
        }

    }

}
