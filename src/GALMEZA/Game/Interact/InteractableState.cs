/*
 * Wraps one InteractableBase as a state of the interactable state machine. The wrapped component
 * is the state's key, its IsActive flag decides whether the state counts as active or ended, and
 * entering the state calls its OnStateEnter.
 */
namespace GALMEZA.Game.Interact {
    using GALMEZA.Game.Environment;

    public class InteractableState : FSMState<InteractableStateMachine, InteractableBase> {
        public InteractableBase _InteractableID;



        public InteractableState(InteractableBase interactableID) {
            _InteractableID = interactableID;
        }

        public override InteractableBase StateID {
            get {
                return _InteractableID;
            }
        }

        public override bool IsActive() {
            return _InteractableID.IsActive;
        }

        public override bool IsEnded() {
            return !_InteractableID.IsActive;
        }

        public override void Enter() {
            _InteractableID.OnStateEnter();
        }
    }
}
