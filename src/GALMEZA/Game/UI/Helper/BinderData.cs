/*
 * Describes what a helper message binds to: the target objects, the message type, whether a click
 * may close the helper window, and components added to the objects. It also keeps int-keyed
 * BinderCache snapshots of an object's parent, sibling index, scale and anchored position.
 */
using System.Collections.Generic;
using GALMEZA.Game.HelperSystem;
using UnityEngine;

namespace GALMEZA.Game.UI.Helper
{
    [System.Serializable]
    public sealed class BinderData
    {
        public bool IsDynamic;
        public bool CanCloseHelperWindow;
        /// <summary>
        /// AddedComponents starts empty. CachedData has no initializer and stays null until it is
        /// assigned.
        /// </summary>
        public List<Component> AddedComponents = new List<Component>();
        public List<GameObject> Objects;
        public HelperMessageType MessageType;
        public Dictionary<int, BinderCache> CachedData;
        /// <summary>
        /// Every instance built through this constructor is marked dynamic.
        /// </summary>
        public BinderData( HelperMessageType messageType, List<GameObject> objects, bool CloseOnClick)
        {
            MessageType = messageType;
            Objects = objects;
            CanCloseHelperWindow = CloseOnClick;
            IsDynamic = true;
        }
    }

    public sealed class BinderCache
    {
        public readonly Transform ObjectParent;
        public readonly int SiblingID;
        public readonly Vector3 Scale;
        public readonly Vector3 AnchoredPosition;

        public BinderCache(Transform parent, int siblingID, Vector3 scale, Vector3 anchoredPosition)
        {
            ObjectParent = parent;
            SiblingID = siblingID;
            Scale = scale;
            AnchoredPosition = anchoredPosition;
        }
    }
}
