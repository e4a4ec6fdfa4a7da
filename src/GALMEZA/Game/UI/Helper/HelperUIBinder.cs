/*
 * Ties tutorial hint steps to real UI objects. When HelperController reports a completed
 * condition, the class finds a configured BinderData or builds one from the live inventory or
 * craft slots. It caches each object's parent, sibling index, scale and anchored position, then
 * adds click triggers that hide the hint. Every frame it keeps the highlight hole and gesture
 * pointer on the first object. When HelperUIController reports the hint view hidden, it puts the
 * objects back from the cache and destroys the components it added.
 */
using GALMEZA.Game.HelperSystem;
using GALMEZA.Game.UI.Gestures;
using GALMEZA.Portable.Singletons;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

namespace GALMEZA.Game.UI.Helper {
    public class HelperUIBinder : MonoBehaviour {
        [SerializeField]
        private List<BinderData> _bindedData;

        /// <summary>
        /// This is the step being shown. It is set when a condition completes and cleared on
        /// restore; while it is set, Update keeps tracking it.
        /// </summary>
        private BinderData _activeData = null;

        private void OnEnable() {
            AutoSingletonMonoBehaviour<HelperController>.Instance.OnCompleteCondition += OnConditionCompleteHelper;
            HelperUIController.OnViewStateChanged += OnHelperViewStateChangedHandler;
        }

        private void OnDisable() {
            if (AutoSingletonMonoBehaviour<HelperController>.HasInstance)
                AutoSingletonMonoBehaviour<HelperController>.Instance.OnCompleteCondition -= OnConditionCompleteHelper;
            HelperUIController.OnViewStateChanged -= OnHelperViewStateChangedHandler;
        }

        /// <summary>
        /// Realigns every frame so the hole and pointer follow the object if layout or scrolling
        /// moves it.
        /// </summary>
        private void Update() {
            if (_activeData != null) {
                CorrectHole(_activeData);
            }
        }

        private void OnConditionCompleteHelper(HelperMessageType messageType) {
            // A dynamic entry is dropped and rebuilt each time, because the matching slot may now
            // be a different object; inspector-configured entries are reused as they are.
            BinderData t_data = _bindedData.Find((BinderData d) => d.MessageType == messageType);
            if (t_data != null && t_data.IsDynamic) {
                _bindedData.Remove(t_data);
                t_data = null;
            }

            // Searches the live UI only when no configured entry exists for this message type.
            if (t_data == null)
                t_data = CheckDynamic(messageType);

            // Nothing bound and nothing found: the step runs with no object highlighted.
            if (t_data == null) {
                return;
            }

            _activeData = t_data;
            // Caching comes before triggers so the original state is recorded first. CorrectHole
            // runs now so the first frame is already aligned.
            CacheDataValues(t_data);
            MoveObjectsToHelperCanvas(t_data);
            CreateTriggers(t_data);
            CorrectHole(t_data);
        }

        /// <summary>
        /// Returns null, never an empty list, when nothing matches or the message type has no
        /// lookup.
        /// </summary>
        public List<GameObject> GetObjects(HelperMessageType MessageType) {
            switch (MessageType) {
                case HelperMessageType.HasItemToEquip:
                    var inventoryUI = GameUIManager.Instance.GetControllerRecursive<InventoryMenuUIController>()._InventoryUiController;
                    // Matches the first slot whose click data is an InventoryRecord for armour or
                    // a weapon; slots with any other data are rejected.
                    var slot = inventoryUI.GetSlot((x) => {
                        var data = x.OnClickData as DataBase.InventoryRecord;
                        if (data == null)
                            return false;
                        DataBase.ItemTypes itemType = DataBase.DataBaseManager.ToItemType(data.Id);
                        if (itemType == DataBase.ItemTypes.Armour || itemType == DataBase.ItemTypes.Weapon)
                            return true;
                        return false;
                    });
                    if (slot == null)
                        return null;
                    else
                        return new List<GameObject>() { slot.gameObject };
                case HelperMessageType.CraftSelectItem:
                    var craftController = GameUIManager.Instance.GetController<PlayerCanvasUIController>()
                            .GetController< Craft.UI.CraftingMenuUIController>()
                            .GetController<Craft.UI.CraftRecepiesUIController>();
                    var craftSlot = craftController._spawner.GetSlot((x) => {
                        // Every craft slot's OnClickData must be a CraftPivot, since the cast is
                        // unchecked; this picks the recipe whose result is StoneAxe.
                        return ((DataBase.CraftPivot)x.OnClickData).ResultId == DataBase.DataBaseManager.ToId("StoneAxe");
                    });
                    if (craftSlot == null)
                        return null;
                    else {
                        Debug.Log("CRAFT SLOT POSITION " + craftSlot.transform.position);
                        return new List<GameObject>() { craftSlot.gameObject };
                    }
                default:
                    return null;
            }
        }

        private BinderData CheckDynamic(HelperMessageType messageType) {
            var t_objects = GetObjects(messageType);
            if (t_objects != null && t_objects.Count > 0) {
                // The true flag marks the entry as dynamic. It is stored in the list so the next
                // completion of this type finds it and replaces it.
                var t_data = new BinderData(messageType, t_objects, true);
                _bindedData.Add(t_data);
                return t_data;
            }
            return null;
        }

        /// <summary>
        /// Reparents every object under the helper's external UI parent and makes sure the
        /// AddedComponents list exists.
        /// </summary>
        private void MoveObjectsToHelperCanvas(BinderData data) {
            var t_parent = AutoSingletonMonoBehaviour<HelperController>.Instance.UIController.ParentForExternalUI;
            if (data.AddedComponents == null) {
                data.AddedComponents = new List<Component>();
            }

            foreach (var t_object in data.Objects) {
                t_object.transform.SetParent(t_parent);
            }
        }

        /// <summary>
        /// Only for steps that may close the hint window. Each added EventTrigger is recorded in
        /// AddedComponents so the restore step can destroy it.
        /// </summary>
        private void CreateTriggers(BinderData data) {
            if (data.CanCloseHelperWindow) {
                foreach (var t_object in data.Objects) {
                    EventTrigger eventTrigger = t_object.AddComponent<EventTrigger>();
                    eventTrigger.triggers.Add(CreateUITrigger());
                    data.AddedComponents.Add(eventTrigger);
                }
            }
        }

        private EventTrigger.Entry CreateUITrigger() {
            var entry = new EventTrigger.Entry();
            entry.eventID = EventTriggerType.PointerClick;
            entry.callback.AddListener((data) => {
                EventTriggerCallback();
            });

            return entry;
        }

        /// <summary>
        /// Each object needs a cache entry under its instance ID, written by CacheDataValues, or
        /// the dictionary lookup throws.
        /// </summary>
        private void MoveObjectsBackToParent(BinderData data) {
            foreach (var t_object in data.Objects) {
                var t_cachedData = data.CachedData[t_object.GetInstanceID()];

                var t_rect = t_object.transform as RectTransform;
                t_rect.SetParent(t_cachedData.ObjectParent);
                t_rect.SetSiblingIndex(t_cachedData.SiblingID);
                t_rect.localScale = t_cachedData.Scale;
                // Dynamic slots keep the position their layout gives them; only configured objects
                // get their anchored position back.
                if (!data.IsDynamic)
                    t_rect.anchoredPosition = t_cachedData.AnchoredPosition;
                foreach (var t_addedComponent in data.AddedComponents) {
                    Destroy(t_addedComponent);
                }
            }
            // Clearing this stops Update from moving the highlight.
            _activeData = null;
        }

        private void CacheDataValues(BinderData data) {
            if (data.CachedData == null) {
                data.CachedData = new Dictionary<int, BinderCache>();
            }

            foreach (var t_object in data.Objects) {
                // An entry that already exists is kept, so a reused configured binding always
                // restores the values captured the first time.
                if (data.CachedData.ContainsKey(t_object.GetInstanceID()))
                    continue;

                var t_rect = t_object.transform as RectTransform;
                var t_cachedValue = new BinderCache(t_object.transform.parent, t_rect.GetSiblingIndex(), t_rect.localScale, t_rect.anchoredPosition);
                data.CachedData.Add(t_object.GetInstanceID(), t_cachedValue);
            }
        }

        private void EventTriggerCallback() {
            AutoSingletonMonoBehaviour<HelperController>.Instance.UIController.HideMessage();
        }

        /// <summary>
        /// Only the hide transition matters here; show events are ignored.
        /// </summary>
        private void OnHelperViewStateChangedHandler(bool isActive, GameObject view) {
            if (!isActive && _activeData != null) {
                MoveObjectsBackToParent(_activeData);
            }
        }

        /// <summary>
        /// Only the first object is targeted. The highlight and the gesture root move to its world
        /// position, and the gesture's x scale comes from HelperUtils.GetSide.
        /// </summary>
        private void CorrectHole(BinderData data) {
            if (data == null)
                return;
            if (data.Objects.Count == 0)
                return;
            var t_object = data.Objects[0];

            var t_highLightBg = AutoSingletonMonoBehaviour<HelperController>.Instance.UIController.HighlightBG;
            t_highLightBg.position = t_object.transform.position;

            var root = AutoSingletonMonoBehaviour<HelperController>.Instance.UIController.GestureRoot;
            root.position = t_object.transform.position;

            var gesture = root.GetChild(0);
            if (gesture != null) {
                gesture.localScale = new Vector3(HelperSystem.Utils.HelperUtils.GetSide(root.position), gesture.localScale.y, gesture.localScale.z);
            }
        }
    }

}
