/*
 * Base component that holds a state machine of SmartAI states and chooses which state runs on each
 * update.
 */
using GALMEZA.Game.AI;
using GALMEZA.Game.AI.Person;
using GALMEZA.Reusable;
using UnityEngine;

namespace GALMEZA.Game.AI
{
    public class SmartAIBehaviourBase : MonoBehaviour
    {
        public string activeState;
        public FiniteStateMachine<SmartAI, States> StateMachine;

        private float StateMachineLastUpdateTime = -1;
        private float StatesLastUpdateTime = -1;

        public bool CheckState(States state)
        {
            return state == StateMachine.GetCurrentState();
        }

        public virtual void Initialize(SmartAI root)
        {
        }

        public virtual void UpdateStateMachine()
        {
            if (StateMachine == null) return;
            // Selection runs before Update, so the machine updates whichever state was just
            // chosen.
            SelectStates();
            
            StateMachine.Update();
        }

        /// <summary>
        /// Scans from the last registered state down and stops at the first active one. It switches
        /// only if that state differs from the current one and the current one reports ended, so
        /// later-registered states take precedence and a state that has not ended keeps running.
        /// </summary>
        public void SelectStates()
        {
            for (int i = StateMachine.StatesList.Count - 1; i >= 0 ; i--)
            {
                if (StateMachine[i].IsActive())
                {
                    if (StateMachine.CurrentState != StateMachine[i] && StateMachine.CurrentState.IsEnded())
                    {
                        StateMachine.ChangeState(StateMachine[i]);
                    }
                    break;
                }
            }
        }
    }
}
