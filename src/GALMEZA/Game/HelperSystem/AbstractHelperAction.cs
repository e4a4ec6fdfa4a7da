/*
 * Base class for helper actions. Subclasses set _messageType and OnCompleteAction and implement
 * Execute. They read their message config from the HelperController by that type and call
 * RaiseOnCompleteAction to report which message finished.
 */
using System.Collections.Generic;
using GALMEZA.Game.HelperSystem.Data;
using GALMEZA.Portable.Singletons;
using UnityEngine;


namespace GALMEZA.Game.HelperSystem
{
    public abstract class AbstractHelperAction : IHelperUnit
    {
        /// <summary>
        /// When this is null there is no listener, and RaiseOnCompleteAction does nothing.
        /// </summary>
        protected System.Action<HelperMessageType> OnCompleteAction = null;
        protected HelperMessageType _messageType;
        private List<int> _showedEvents = new List<int>();

        public abstract void Execute();

        protected HelperMessageData GetData()
        {
            // Looks up the config for this action's message type on the HelperController
            // singleton.
            return AutoSingletonMonoBehaviour<HelperController>.Instance.GetConfiguration(GetHelperMessageID());
        }


        public HelperMessageType GetHelperMessageID()
        {
            return _messageType;
        }

        protected void RaiseOnCompleteAction()
        {
            if (OnCompleteAction != null)
            {
                OnCompleteAction.Invoke(GetHelperMessageID());
            }
        }
        protected void SendOneTimeAnalyticEvent(int internalID, string category, string action, string label)
        {
            // Adds internalID only on its first call, so later calls with the same id leave the
            // list unchanged.
            if (!_showedEvents.Contains(internalID))
            {
                _showedEvents.Add(internalID);
            }
            
        }
    }
}
