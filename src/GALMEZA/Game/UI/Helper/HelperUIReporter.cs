/*
 * Forwards UI callbacks to the HelperController's event listener. Call removes every listed
 * unregister event, then reports every register event. The ReportEvent overloads take the enum,
 * its integer value or its name, so they can be wired from inspector callbacks. Each forward is
 * skipped when no HelperController instance exists.
 */
using GALMEZA.Game.HelperSystem;
using GALMEZA.Portable.Singletons;
using System;
using UnityEngine;

namespace GALMEZA.Game.UI.Helper {
    public class HelperUIReporter : MonoBehaviour {
        public HelperEventType[] _unregisterEvents;
        public HelperEventType[] _registerEvents;
        public void Call() {
            foreach (var evType in _unregisterEvents) {
                if(AutoSingletonMonoBehaviour<HelperController>.HasInstance)
                    AutoSingletonMonoBehaviour<HelperController>.Instance.EventListener.RemoveEvent(evType);
            }

            foreach (var evType in _registerEvents) {
                if (AutoSingletonMonoBehaviour<HelperController>.HasInstance)
                    AutoSingletonMonoBehaviour<HelperController>.Instance.EventListener.ReportEvent(evType);
            }
        }

        public void ReportEvent(int eventID) {
            HelperEventType evType = (HelperEventType)eventID;
            ReportEvent(evType);
        }

        public void ReportEvent(HelperEventType eventType) {
            if (AutoSingletonMonoBehaviour<HelperController>.HasInstance)
                AutoSingletonMonoBehaviour<HelperController>.Instance.EventListener.ReportEvent(eventType);
        }

        public void ReportEvent(string eventName) {
            // The name must match an enum member exactly; Enum.Parse throws ArgumentException
            // otherwise.
            HelperEventType evType = (HelperEventType)Enum.Parse(typeof(HelperEventType), eventName);
            ReportEvent(evType);
        }
        /// <summary>
        /// The argument is not used; this hides the current hint if the controller has a UI
        /// controller.
        /// </summary>
        public void HideMessage(string eventName) {
            if (AutoSingletonMonoBehaviour<HelperController>.Instance.UIController)
                AutoSingletonMonoBehaviour<HelperController>.Instance.UIController.HideMessage();
        }
    }
}
