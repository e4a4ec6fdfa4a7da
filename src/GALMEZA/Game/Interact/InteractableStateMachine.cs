/*
 * Combines several interactable components on one object into a single interactable. On enable it
 * registers each entry of allInteractable as a state, then disables and initializes each one, and
 * moves the object hierarchy onto the interactable physics layer. Reading IsActive re-runs
 * SelectStates, which switches to an active entry. Use, IconName and InteractTime forward to
 * whichever entry is current.
 */
namespace GALMEZA.Game.Interact {
    using System.Linq;
    using UnityEngine;

    public class InteractableStateMachine : InteractableBase {
        public IconPath MenuIconPath = IconPath.MenuIcon;
        public InteractableBase[] allInteractable;


        FiniteStateMachine<InteractableStateMachine, InteractableBase> finiteStateMachine;
        public string CurrentState;
        public bool _isActive = false;
        public bool _isNull = false;

        void OnEnable() {

            InitializeStateMachine();
            GALMEZA.Patterns.Base.SetLayerRecursive(gameObject, (int)Layers.PhysicLayers.Interactable);

        }
        public void InitializeStateMachine() {
            finiteStateMachine = new FiniteStateMachine<InteractableStateMachine, InteractableBase>(this);
            foreach (var state in allInteractable) {
                finiteStateMachine.RegisterState(new InteractableState(state));
                // Sub-components are switched off, and InteractionTrigger skips disabled
                // components, so range checks find only this machine and not its entries.
                state.enabled = false;
                state.Initialize();
            }

        }


        public override void Use() {
            // Throws if no state is current, for example before IsActive has selected one or after
            // every entry became inactive.
            finiteStateMachine.CurrentState.StateID.Use();
        }

        public int ActiveCount {
            get {
                return allInteractable.Count(x => x.IsActive);
            }
        }

        public InteractableBase[] GetAllActive() {
            return allInteractable.Where(x => x.IsActive).ToArray();
        }



        [ContextMenu("SelectStates")]
        public void SelectStates() {
            if (finiteStateMachine == null)
                return;
            for (int i = 0; i < finiteStateMachine.StatesList.Count; i++) {
                var state = finiteStateMachine.StatesList[i];
                if (state.IsActive()) {
                    // Switches only when nothing is current, or when the current state is a
                    // different one that has ended. A still-active current state keeps priority:
                    // with entries A and B both active and B current, A is found first, but B has
                    // not ended, so B stays.
                    if (finiteStateMachine.CurrentState == null || (finiteStateMachine.CurrentState != state && finiteStateMachine.CurrentState.IsEnded())) {
                        CurrentState = state.StateID.ToString();
                        if (finiteStateMachine.CurrentState != null)
                            UnHightlight();
                        finiteStateMachine.ChangeState(state.StateID);
                    }
                    // Stops at the first active entry whether or not it switched, so the change to
                    // null below runs only when no entry is active.
                    return;
                }
            }
            finiteStateMachine.ChangeState(null);
        }

        public override bool IsActive {
            get {
                if (enabled == false || gameObject.activeInHierarchy == false)
                    return false;
                // Reading this property has side effects: it may change the current state and
                // unhighlight the machine.
                SelectStates();
                _isNull = finiteStateMachine.CurrentState == null;
                if (_isNull == false)
                    _isActive = finiteStateMachine.CurrentState.StateID.IsActive;
                return gameObject.activeInHierarchy && finiteStateMachine.CurrentState != null && finiteStateMachine.CurrentState.StateID.IsActive;
            }
        }

        /// <summary>
        /// With more than one active entry the menu icon is shown; otherwise the current entry's
        /// icon is used, which needs a current state.
        /// </summary>
        public override IconPath IconName => ActiveCount > 1 ? MenuIconPath : finiteStateMachine.CurrentState.StateID.IconName;
        public override float InteractTime => finiteStateMachine.CurrentState.StateID.InteractTime;

        [ContextMenu("Find Interactables")]
        void Find() {
            // Editor helper that fills allInteractable with every other InteractableBase on this
            // GameObject and disables them.
            allInteractable = GetComponents<InteractableBase>().Where(x => x != this).ToArray();
            foreach (var item in allInteractable) {
                item.enabled = false;
            }
        }
    }
}
