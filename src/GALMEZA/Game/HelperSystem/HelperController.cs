/*
 * Shows in-game help messages, at most one per frame, by scanning an ordered list of conditions
 * each frame. The first condition that has no recorded message ID and whose IsAvailable returns
 * true gets its action, found by matching message ID. That action is executed, then the ID and any
 * linked IDs are recorded and OnCompleteCondition fires. The recorded-ID list is the shared state:
 * it is seeded from a progress file in Awake, replaced on save-slot load, written on save, and
 * queried by IsComplete. Awake reads message configuration, builds actions and conditions, then
 * loads the helper UI scene additively.
 */
using GALMEZA.Game.HelperSystem.Actions;
using GALMEZA.Game.HelperSystem.Conditions;
using GALMEZA.Game.HelperSystem.Containers;
using GALMEZA.Game.HelperSystem.Data;
using GALMEZA.Game.SaveLoadModule;
using GALMEZA.Game.UI.Helper;
using static GALMEZA.Patterns.Base;
using GALMEZA.Portable.Singletons;
using GALMEZA.Reusable.SceneLoader;
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace GALMEZA.Game.HelperSystem
{
    public sealed class HelperController : AutoSingletonMonoBehaviour<HelperController>
    {
        /// <summary>
        /// Begins with a slash because it is appended straight onto persistentDataPath or
        /// streamingAssetsPath without a separator.
        /// </summary>
        private const string CONFIG_FILE_NAME = "/helperConfig.xml";
        /// <summary>
        /// Resources.Load takes paths without a file extension, so none is given here.
        /// </summary>
        private const string CONFIG_RESOURCE_PATH = "Configurations/helperConfig";
        private const string CONFIG_PROGRESS_FILE_NAME = "/helperProgress.xml";
        private const string HELPER_SCENE_NAME = "HelperInterface";
        private const string GAME_SCENE_NAME = "GameScene";
        private const string HELPER_STATE = "helper_state";
        /// <summary>
        /// Key stored per save slot through SaveController, using the slot id passed to the load
        /// and save handlers.
        /// </summary>
        private const string LOCAL_HELPER_PROGRESS = "helperLocalProgress";

        /// <summary>
        /// Stored in PlayerPrefs as 1 or 0; a missing key reads as 1, so help starts enabled. Only
        /// SetHelperState changes it from outside.
        /// </summary>
        public bool IsHelperEnabled
        {
            get => PlayerPrefs.GetInt(HELPER_STATE, 1) == 1;
            private set { PlayerPrefs.SetInt(HELPER_STATE, value ? 1 : 0); }
        }

        /// <summary>
        /// Order matters: Update checks conditions in list order, so when several become available
        /// in the same frame the earliest one wins and the rest wait for later frames.
        /// </summary>
        private List<AbstractHelperCondition> _conditions;
        /// <summary>
        /// Actions are paired with conditions by message ID, not by position. A condition whose ID
        /// has no action is checked every frame but never recorded.
        /// </summary>
        private List<AbstractHelperAction> _actions;
        private List<HelperMessageData> _messageData;
        /// <summary>
        /// IDs treated as complete. Each add is guarded by IsComplete, so an ID is not added twice.
        /// It can also hold IDs no condition uses, added through linked messages or tutorial
        /// completion.
        /// </summary>
        private List<HelperMessageType> _showedMessages = new List<HelperMessageType>();
        private HelperUIController _uiController;
        /// <summary>
        /// Reused across loop iterations; the lambda in Update reads this field, so it must be
        /// assigned before Find runs.
        /// </summary>
        private AbstractHelperCondition _tempCondition;
        private AbstractHelperAction _tempAction;

        /// <summary>
        /// OnCompleteCondition fires from Update after an action runs. OnCompleteAction is raised
        /// by the actions themselves through the callback each one receives in SetActions.
        /// </summary>
        public event Action<HelperMessageType> OnCompleteCondition;
        public event Action<HelperMessageType> OnCompleteAction;

        public HelperEventListener EventListener { get; private set; }

        public bool IsShowing
        {
            // Reads the cached field rather than UIController, so this never triggers a scene
            // search and reports false until the controller is found.
            get
            {
                if (_uiController == null)
                {
                    return false;
                }
                return _uiController.IsShowing;
            }
        }

        /// <summary>
        /// Editor context-menu helper; it only resets the in-memory list, which reaches the save
        /// slot on the next save.
        /// </summary>
        [ContextMenu("Clear_ShowedMessages")]
        private void ClearShowedMessages()
        {
            _showedMessages = new List<HelperMessageType>();
        }

        public HelperUIController UIController
        {
            get
            {
                // Unity's overloaded bool check treats a destroyed component as missing, so the
                // search repeats if the UI object is destroyed. Returns null until the helper
                // scene is loaded.
                if (!_uiController)
                {
                    _uiController = FindObjectOfType<HelperUIController>();
                }
                return _uiController;
            }
        }

        public override void Awake()
        {
            base.Awake();
            // The field is only filled through UIController, so this hides a message only when a
            // controller is already cached.
            if (_uiController)
            {
                _uiController.HideMessage();
            }
            // Taken from the same GameObject; LateUpdate tolerates it being absent.
            EventListener = GetComponent<HelperEventListener>();
            // Config and any progress file are read before the lists are built and before Update
            // begins scanning.
            LoadConfig();
            SetActions();
            SetConditions();
            // Loaded last; OnSceneLoadedHandler hides the message once the additive scene arrives.
            LoadHelperScene();
        }

        private void OnEnable()
        {
            // Paired with the unsubscriptions in OnDisable so a disabled controller ignores saves
            // and loads.
            SaveController.OnLoad += OnLoadHandler;
            SaveController.OnSave += OnSaveHandler;
        }

        private void OnDisable()
        {
            SaveController.OnLoad -= OnLoadHandler;
            SaveController.OnSave -= OnSaveHandler;
        }

        /// <summary>
        /// Missing key or an empty string both leave an empty list. After loading, phases 1 to 3
        /// are forced complete. Example: a slot holding only GoalOpenMap ends with GoalOpenMap plus
        /// TutorialPhase1, TutorialPhase2 and TutorialPhase3.
        /// </summary>
        private void OnLoadHandler(int id)
        {
            if (!SaveController.HasKey(LOCAL_HELPER_PROGRESS, id))
            {
                _showedMessages = new List<HelperMessageType>();
            }

            string xml = SaveController.GetKey<string>(LOCAL_HELPER_PROGRESS, id);
            if (string.IsNullOrEmpty(xml))
            {
                _showedMessages = new List<HelperMessageType>();
            }
            else
            {
                Debug.Log($"[HelperController] Loaded -> {xml}");
                _showedMessages = XmlSerial.SafeParceXML<List<HelperMessageType>>(xml);
            }

            if (!IsTutorialComplete())
            {
                CompleteTutorial();
            }
        }

        private void OnSaveHandler(int id)
        {
            // A null list writes nothing, so the slot keeps whatever value it had before.
            if (_showedMessages == null)
            {
                return;
            }

            string xml = XmlSerial.GetXML<List<HelperMessageType>>(_showedMessages);
            Debug.Log($"[HelperController] Saved ->{xml}");
            SaveController.WriteKey<string>(LOCAL_HELPER_PROGRESS, xml, id);
        }

        private void Update()
        {
            // The enabled toggle only stops the loop once the tutorial is complete; tutorial
            // messages are processed even when help is disabled.
            if (IsTutorialComplete() && !IsHelperEnabled)
            {
                return;
            }

            if (IsShowing)
            {
                return;
            }

            if (!UIController)
            {
                return;
            }

            if (_conditions == null || _actions == null)
            {
                return;
            }

            // Compares counts only. With the 37 conditions built in SetConditions, scanning stops
            // once 37 IDs are recorded, whichever IDs they are.
            if (_showedMessages.Count == _conditions.Count)
            {
                return;
            }

            for (int i = 0; i < _conditions.Count; i++)
            {
                _tempCondition = _conditions[i];
                // Recorded IDs are skipped so each message runs at most once per recorded list.
                if (IsComplete(_tempCondition.GetHelperMessageID()))
                {
                    continue;
                }
                if (_tempCondition.IsAvailable())
                {
                    // Find returns the first action with the same ID, or null when no action
                    // matches.
                    _tempAction = _actions.Find(act => act.GetHelperMessageID() == _tempCondition.GetHelperMessageID());

                    if (_tempAction != null)
                    {
                        _tempAction.Execute();
                        // Recorded before linked messages and the event, so handlers already see
                        // this ID as complete.
                        _showedMessages.Add(_tempCondition.GetHelperMessageID());
                        CheckLinkedMessages(_tempCondition.GetHelperMessageID());
                        RaiseOnCompleteCondition(_tempCondition.GetHelperMessageID());
                        // Returning here limits processing to one message per frame.
                        return;
                    }
                }
            }
        }

        private void LateUpdate()
        {
            // Runs after every Update in the frame, so listener work sees the state left by this
            // frame's condition checks.
            if (EventListener != null)
            {
                EventListener.UpdateLoop();
            }
        }

        /// <summary>
        /// Linear scan over the recorded IDs; cost grows with the number shown.
        /// </summary>
        public bool IsComplete(HelperMessageType messageType)
        {
            for (int i = 0; i < _showedMessages.Count; i++)
            {
                if (_showedMessages[i] == messageType)
                {
                    return true;
                }
            }
            return false;
        }

        public void SetHelperState(bool isEnabled)
        {
            IsHelperEnabled = isEnabled;
            // Listener state is cleared whenever the toggle changes.
            EventListener.Clean();
        }

        public void CleanTutorial()
        {
            // Emptying the list makes IsTutorialComplete false, so Update resumes scanning even
            // when help is disabled.
            _showedMessages = new List<HelperMessageType>();
            EventListener.Clean();
        }

        public bool IsTutorialComplete()
        {
            // Only phases 1 to 3 count; TutorialPhase4 has its own condition and does not affect
            // this result.
            return IsComplete(HelperMessageType.TutorialPhase1) && IsComplete(HelperMessageType.TutorialPhase2) && IsComplete(HelperMessageType.TutorialPhase3);
        }

        [ContextMenu("CompleteTutorial")]
        public void CompleteTutorial()
        {
            // Records only the missing phases, without executing actions or raising events.
            if (!IsComplete(HelperMessageType.TutorialPhase1)) _showedMessages.Add(HelperMessageType.TutorialPhase1);
            if (!IsComplete(HelperMessageType.TutorialPhase2)) _showedMessages.Add(HelperMessageType.TutorialPhase2);
            if (!IsComplete(HelperMessageType.TutorialPhase3)) _showedMessages.Add(HelperMessageType.TutorialPhase3);
        }

        private void CheckLinkedMessages(HelperMessageType message)
        {
            // A null result means the message has no linked IDs. Linked IDs are recorded so their
            // conditions are skipped later without being shown.
            var linkedMessages = HelperLinkedMessages.GetLinkedMessages(message);
            if (linkedMessages != null)
            {
                foreach (var linked in linkedMessages)
                {
                    if (!IsComplete(linked))
                    {
                        _showedMessages.Add(linked);
                    }
                }
            }
        }

        [ContextMenu("Load scene")]
        private void LoadHelperScene()
        {
            Debug.Log("[HelperController] -> SCENE LOAD");
            // Subscribes before the load starts so the completion callback is not missed. If
            // SceneLoader is absent, the subscription stays and the scene never loads.
            SceneManager.sceneLoaded += OnSceneLoadedHandler;
            if (SceneLoader.Instance)
            {
                SceneLoader.Instance.LoadScene(HELPER_SCENE_NAME, LoadSceneMode.Additive);
            }
            else
            {
                Debug.LogWarning("[HelperController] -> !SceneLoader.Instance");
            }
        }

        private void OnSceneLoadedHandler(Scene scene, LoadSceneMode mode)
        {
            // Other scenes are ignored; the handler removes itself on the first helper-scene load.
            if (scene.name != HELPER_SCENE_NAME)
            {
                return;
            }
            Debug.Log("[HelperController] -> SCENE LOADED");
            SceneManager.sceneLoaded -= OnSceneLoadedHandler;
            UIController.HideMessage();
        }

        private void LoadConfig()
        {
            // Lookup order is persistentDataPath, then streamingAssetsPath, then the Resources
            // asset, falling back to an empty list. A later source is used only while the earlier
            // ones left the data null.
            string configPath = Application.persistentDataPath + CONFIG_FILE_NAME;
            if (File.Exists(configPath))
            {
                _messageData = XmlSerial.ReadXml<List<HelperMessageData>>(configPath);
            }
            if (_messageData == null)
            {
                configPath = Application.streamingAssetsPath + CONFIG_FILE_NAME;
                if (File.Exists(configPath))
                {
                    _messageData = XmlSerial.ReadXml<List<HelperMessageData>>(configPath);
                }
            }
            if (_messageData == null)
            {
                TextAsset asset = Resources.Load<TextAsset>(CONFIG_RESOURCE_PATH);
                if (asset != null)
                {
                    _messageData = XmlSerial.SafeParceXML<List<HelperMessageData>>(asset.text);
                }
            }

            if (_messageData == null)
            {
                _messageData = new List<HelperMessageData>();
            }

            // A progress file here replaces the recorded list. Without one, the list set by the
            // field initializer or an earlier load is kept.
            configPath = Application.persistentDataPath + CONFIG_PROGRESS_FILE_NAME;
            if (File.Exists(configPath))
            {
                _showedMessages = XmlSerial.ReadXml<List<HelperMessageType>>(configPath);
            }
            Debug.Log($"[HelperController] -> DATA LOADED Count:{_messageData.Count}");
        }

        public HelperMessageData GetConfiguration(HelperMessageType messageType)
        {
            // Returns null and logs an error when no entry matches, so callers must handle a
            // missing configuration.
            HelperMessageData messageData = _messageData.Find(data => data.GetHelperMessageID() == messageType);
            if (messageData == null)
            {
                Debug.LogError($"[HelperController] -> Config Notfound! {messageType}");
            }
            return messageData;
        }

        private void RaiseOnCompleteCondition(HelperMessageType messageType)
        {
            // Checked because invoking an event with no subscribers would throw.
            if (OnCompleteCondition != null)
            {
                OnCompleteCondition.Invoke(messageType);
            }
        }

        private void RaiseOnCompleteAction(HelperMessageType messageType)
        {
            if (OnCompleteAction != null)
            {
                OnCompleteAction.Invoke(messageType);
            }
        }

        private void SetConditions()
        {
            // Each condition names a message ID, the scene it applies to, and usually the listener
            // event that triggers it. The ID and the triggering event need not share a name; for
            // example, GoalOpenInventory is triggered by OpenHud. The list order sets priority in
            // Update.
            _conditions = new List<AbstractHelperCondition>
            {
                // PHASE 1/3
                new ConditionTutorialPhase1(),

                // PHASE 2/3
                new ConditionTutorialPhase2(),

                // PHASE 3/3
                new ConditionTutorialPhase3(),

                new ConditionBasic(HelperMessageType.GoalOpenInventory, GAME_SCENE_NAME, HelperEventType.OpenHud),
                new ConditionBasic(HelperMessageType.TutorialPhase4, GAME_SCENE_NAME, HelperEventType.TutorialPhase4),

                new ConditionBasic(HelperMessageType.InventoryOpened, GAME_SCENE_NAME, HelperEventType.OpenInventory),
                new ConditionBasic(HelperMessageType.StoreOpened, GAME_SCENE_NAME, HelperEventType.OpenStore),
                new ConditionBasic(HelperMessageType.GoalOpenMap, GAME_SCENE_NAME, HelperEventType.LevelUp5),
                new ConditionBasic(HelperMessageType.RunButton, GAME_SCENE_NAME, HelperEventType.Run),
                new ConditionBasic(HelperMessageType.CrouchButton, GAME_SCENE_NAME, HelperEventType.Crouch),

                new ConditionBasic(HelperMessageType.BedPicked, GAME_SCENE_NAME, HelperEventType.BedPicked),

                new ConditionBasic(HelperMessageType.WallPicked, GAME_SCENE_NAME, HelperEventType.WallPicked),
                new ConditionBasic(HelperMessageType.RoofPicked, GAME_SCENE_NAME, HelperEventType.RoofPicked),
                new ConditionBasic(HelperMessageType.PlayerLevelUp, GAME_SCENE_NAME, HelperEventType.PlayerLevelUp),

                new ConditionPlayerUnderwater(GAME_SCENE_NAME),

                new ConditionNoInterface(HelperMessageType.StatsLowFood, GAME_SCENE_NAME, HelperEventType.StatsLowFood, ignoreDuplicates: true),
                new ConditionNoInterface(HelperMessageType.StatsLowEnergy, GAME_SCENE_NAME, HelperEventType.StatsLowEnergy, ignoreDuplicates: true),
                new ConditionNoInterface(HelperMessageType.StatsLowWater, GAME_SCENE_NAME, HelperEventType.StatsLowWater, ignoreDuplicates: true),

                new ConditionBasic(HelperMessageType.InventoryOpenConstructions, GAME_SCENE_NAME, HelperEventType.InventoryOpenConstructions),
                new ConditionBasic(HelperMessageType.InventoryOpenEat, GAME_SCENE_NAME, HelperEventType.InventoryOpenEat),
                new ConditionBasic(HelperMessageType.InventoryOpenWeapons, GAME_SCENE_NAME, HelperEventType.InventoryOpenWeapons),

                new ConditionBasic(HelperMessageType.WorkbenchEatPlaced, GAME_SCENE_NAME, HelperEventType.WorkbenchEatPlaced),
                new ConditionBasic(HelperMessageType.WorkbenchSmithyPlaced, GAME_SCENE_NAME, HelperEventType.WorkbenchSmithyPlaced),
                new ConditionBasic(HelperMessageType.WorkbenchStonePlaced, GAME_SCENE_NAME, HelperEventType.WorkbenchStonePlaced),
                new ConditionBasic(HelperMessageType.WorkbenchWoodPlaced, GAME_SCENE_NAME, HelperEventType.WorkbenchWoodPlaced),

                new ConditionBasic(HelperMessageType.DetectResource, GAME_SCENE_NAME, HelperEventType.DetectResource),

                new ConditionNoInterface(HelperMessageType.EquipBow, GAME_SCENE_NAME, HelperEventType.EqupBow, ignoreDuplicates: true),
                new ConditionNoInterface(HelperMessageType.EquipFishingRod, GAME_SCENE_NAME, HelperEventType.EquipFishingRod, ignoreDuplicates: true),
                new ConditionNoInterface(HelperMessageType.EquipBucket, GAME_SCENE_NAME, HelperEventType.EquipBucket, ignoreDuplicates: true),
                new ConditionNoInterface(HelperMessageType.EquipMeleeWeapon, GAME_SCENE_NAME, HelperEventType.EquipMeleeWeapon, ignoreDuplicates: true),

                new ConditionBasic(HelperMessageType.FishingTap, GAME_SCENE_NAME, HelperEventType.FishingTap),
                new ConditionBasic(HelperMessageType.FishingSwipe, GAME_SCENE_NAME, HelperEventType.FishingSwipe),

                #region Craft system

                new ConditionBasic(HelperMessageType.GoalOpenCraft, GAME_SCENE_NAME, HelperEventType.OpenGameMenu),
                new ConditionBasic(HelperMessageType.CraftSelectItem, GAME_SCENE_NAME, HelperEventType.OpenCraft),
                new ConditionBasic(HelperMessageType.CraftStartCraft, GAME_SCENE_NAME, HelperEventType.CraftItemSelected),
                new ConditionBasic(HelperMessageType.CraftTakeCrafted, GAME_SCENE_NAME, HelperEventType.CraftFinished),

                #endregion Craft system

                new ConditionPlayerHasItemToEquip(GAME_SCENE_NAME),
            };
        }

        private void SetActions()
        {
            // Order here does not matter, because Update looks actions up by ID. An action whose
            // ID no condition reports never runs from Update. Each action receives
            // RaiseOnCompleteAction so it can raise OnCompleteAction itself.
            _actions = new List<AbstractHelperAction>
            {
                //Phase 1
                new ActionTutorialPhase1(RaiseOnCompleteAction),

                new ActionTutorialPhase2(RaiseOnCompleteAction),

                new ActionTutorialPhase3(RaiseOnCompleteAction),
                
                new ActionBasic(RaiseOnCompleteAction, HelperMessageType.GoalOpenCraft, false),
                new ActionBasic(RaiseOnCompleteAction, HelperMessageType.GoalOpenInventory, false),

                new ActionBasic(RaiseOnCompleteAction, HelperMessageType.TutorialPhase4, false),

                new ActionBasic(RaiseOnCompleteAction, HelperMessageType.RunButton),
                new ActionBasic(RaiseOnCompleteAction, HelperMessageType.CrouchButton),

                new ActionBasic(RaiseOnCompleteAction, HelperMessageType.StoreOpened),

                new ActionBasic(RaiseOnCompleteAction, HelperMessageType.CraftSelectItem),
                new ActionBasic(RaiseOnCompleteAction, HelperMessageType.InventoryOpened),
                new ActionBasic(RaiseOnCompleteAction, HelperMessageType.OpenHud),
                new ActionBasic(RaiseOnCompleteAction, HelperMessageType.GoalOpenMap),
                new ActionBasic(RaiseOnCompleteAction, HelperMessageType.BedPicked),
                new ActionBasic(RaiseOnCompleteAction, HelperMessageType.RoofPicked),
                new ActionBasic(RaiseOnCompleteAction, HelperMessageType.WallPicked),
                new ActionBasic(RaiseOnCompleteAction, HelperMessageType.PlayerLevelUp),
                new ActionBasic(RaiseOnCompleteAction, HelperMessageType.PlayerUnderwater),
                new ActionBasic(RaiseOnCompleteAction, HelperMessageType.StatsLowFood),
                new ActionBasic(RaiseOnCompleteAction, HelperMessageType.StatsLowEnergy),
                new ActionBasic(RaiseOnCompleteAction, HelperMessageType.StatsLowWater),
                new ActionBasic(RaiseOnCompleteAction, HelperMessageType.InventoryOpenEat),
                new ActionBasic(RaiseOnCompleteAction, HelperMessageType.InventoryOpenWeapons),
                new ActionBasic(RaiseOnCompleteAction, HelperMessageType.InventoryOpenConstructions),
                new ActionBasic(RaiseOnCompleteAction, HelperMessageType.WorkbenchEatPlaced),
                new ActionBasic(RaiseOnCompleteAction, HelperMessageType.WorkbenchSmithyPlaced),
                new ActionBasic(RaiseOnCompleteAction, HelperMessageType.WorkbenchStonePlaced),
                new ActionBasic(RaiseOnCompleteAction, HelperMessageType.WorkbenchWoodPlaced),
                new ActionBasic(RaiseOnCompleteAction, HelperMessageType.DetectResource),
                new ActionBasic(RaiseOnCompleteAction, HelperMessageType.EquipBow),
                new ActionBasic(RaiseOnCompleteAction, HelperMessageType.EquipFishingRod),
                new ActionBasic(RaiseOnCompleteAction, HelperMessageType.EquipBucket),
                new ActionBasic(RaiseOnCompleteAction, HelperMessageType.EquipMeleeWeapon),
                new ActionBasic(RaiseOnCompleteAction, HelperMessageType.FishingTap),
                new ActionBasic(RaiseOnCompleteAction, HelperMessageType.FishingSwipe),

                // Craft loop
                new ActionBasic(RaiseOnCompleteAction, HelperMessageType.CraftStartCraft),
                new ActionBasic(RaiseOnCompleteAction, HelperMessageType.CraftTakeCrafted),

                new ActionPlayerHasItemToEquip(RaiseOnCompleteAction, HelperMessageType.HasItemToEquip)
            };
        }
    }
}
