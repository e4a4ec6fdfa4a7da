/*
 * Builds the person AI's state machine from six serialized states and starts it in idle.
 * Registration order sets priority, because SelectStates scans from the last registered state: die
 * first, then escape, attack, pursue, patrol and finally idle. The fields are created inline, so
 * the states exist even before the inspector fills them.
 */
using GALMEZA.Reusable;
using UnityEngine;

namespace GALMEZA.Game.AI.Person
{
    public class CharacterBehaviour : SmartAIBehaviourBase
    {
        [Space(10)][SerializeField] protected IdleBehaviourState _idleState = new IdleBehaviourState();
        [SerializeField] protected PatrolBehaviourState _patrolState = new PatrolBehaviourState();
        [SerializeField] protected PursueBehaviourState _pursueState = new PursueBehaviourState();
        [SerializeField] protected AttackBehaviourState _attackState = new AttackBehaviourState();
        [SerializeField] protected EscapeBehaviourState _escapeState = new EscapeBehaviourState();
        [SerializeField] protected DieBehaviourState _dieState = new DieBehaviourState();

        public override void Initialize(SmartAI root)
        {
            // Each call builds a new machine for the given root, so all states are registered on
            // it again.
            StateMachine = new FiniteStateMachine<SmartAI, States>(root);


            StateMachine.RegisterState(_idleState);
            StateMachine.RegisterState(_patrolState);
            StateMachine.RegisterState(_pursueState);
            StateMachine.RegisterState(_attackState);
            StateMachine.RegisterState(_escapeState);
            StateMachine.RegisterState(_dieState);

            StateMachine.ChangeState(_idleState);
        }
    }
}
