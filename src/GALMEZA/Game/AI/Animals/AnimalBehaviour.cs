/*
 * Sets up an animal's behaviour as a finite state machine over the SmartAI root, with nine
 * serialized states configured in the inspector. Initialize creates and fills the machine only on
 * its first call, and every call then switches it to the idle state.
 */
using GALMEZA.Game.AI;
using GALMEZA.Reusable;
using UnityEngine;

namespace GALMEZA.Game.AI.Animals
{
	public class AnimalBehaviour : SmartAIBehaviourBase
	{
		[Space(10f)]
		[SerializeField] protected IdleBehaviourState _idleState = new IdleBehaviourState();
		[SerializeField] protected PatrolBehaviourState _patrolState = new PatrolBehaviourState();
		[SerializeField] protected EscapeBehaviourState _escapeState = new EscapeBehaviourState();
		[SerializeField] protected PursueBehaviourState _pursueState = new PursueBehaviourState();
		[SerializeField] protected AttackBehaviourState _attackState = new AttackBehaviourState();
		[SerializeField] protected EvadeBehaviourState _evadeState = new EvadeBehaviourState();
		[SerializeField] protected TameBehaviourState _tameState = new TameBehaviourState();
		[SerializeField] protected DieBehaviourState _dieState = new DieBehaviourState();
		[SerializeField] protected StayBehaviourState _stay = new StayBehaviourState();

		/// <summary>
		/// Calling this again keeps the existing machine and its registered states, so states are
		/// never registered twice; it only resets the current state to idle.
		/// </summary>
		public override void Initialize(SmartAI root)
		{
			if (StateMachine == null)
			{
				StateMachine = new FiniteStateMachine<SmartAI, States>(root);
				StateMachine.RegisterState(_idleState);
				StateMachine.RegisterState(_patrolState);
				StateMachine.RegisterState(_escapeState);
				StateMachine.RegisterState(_pursueState);
				StateMachine.RegisterState(_attackState);
				StateMachine.RegisterState(_evadeState);
				StateMachine.RegisterState(_tameState);
				StateMachine.RegisterState(_dieState);
				StateMachine.RegisterState(_stay);
			}
			StateMachine.ChangeState(_idleState);
		}
	}
}
