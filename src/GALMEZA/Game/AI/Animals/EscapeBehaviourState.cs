/*
 * Makes an animal flee from a target it is not stronger than, by picking one escape point on entry
 * and running to it. The state stays eligible until that point is within one unit horizontally. It
 * ends early if the target changes or health drops to zero, and Exit clears the point so the next
 * entry picks a new one.
 */
using System;
using GALMEZA.Game.Environment;
using UnityEngine;

namespace GALMEZA.Game.AI.Animals
{
	[System.Serializable]
	public class EscapeBehaviourState : SmartAIBehaviourState
	{
		public override States StateID => States.Escape;

		[SerializeField] private bool _isDebug;

		public float _sqrMagnitude;

		public Vector3 EscapeDestination;
		public bool EscapeDestinationInited = false;
		[SerializeField] private bool _isActive;
		public EnvironmentObject CurrentTarget;

		/// <summary>
		/// Squared distance on the horizontal plane only: scaling by (1,0,1) drops the height
		/// difference.
		/// </summary>
		public float SqrMagnitude => _sqrMagnitude = Vector3.Scale(Entity.SelfTransform.position - EscapeDestination, Vector3.one - Vector3.up).sqrMagnitude;

		public float SqrStopingDistance => 1;
		
		public override bool IsActive()
		{
			if (_isDebug)
			{
				Debug.Log($"  Entity.TargetObject {Entity.TargetObject}");
				Debug.Log($"  !Entity.IsPowerGreater(Entity.TargetObject) {!Entity.IsPowerGreater(Entity.TargetObject)}");
				Debug.Log($"    (EscapeDestination{!EscapeDestinationInited || SqrMagnitude > SqrStopingDistance * SqrStopingDistance}");
			}
			return _isActive = Entity.TargetObject && !Entity.IsPowerGreater(Entity.TargetObject) && (!EscapeDestinationInited || SqrMagnitude > SqrStopingDistance);
		}

		public override bool IsEnded() => CurrentTarget != Entity.TargetObject || !EscapeDestinationInited || (SqrMagnitude < SqrStopingDistance * SqrStopingDistance) || Entity.Health.Percents <= 0f;

		public override void Enter()
		{
			CurrentTarget = Entity.TargetObject;

			Entity.Move.LerpSpeed(Entity.Data.RunSpeed);
			switch (Entity.State)
			{
				case SmartAI.SmartAiState.Single:
				case SmartAI.SmartAiState.GroupLeader:
					// The search centre lies ReactionRadius away from the animal, on the side
					// opposite the target. With the animal at the origin, the target at (5,0,0)
					// and ReactionRadius 10, the centre is (-10,0,0).
					EscapeDestination = SmartAIMove.RandomNavMeshPoint(Entity.SelfTransform.position + (Entity.SelfTransform.position - Entity.TargetObject.transform.position).normalized * Entity.Data.ReactionRadius, Entity.Data.ReactionRadius, 0);
					break;
				case SmartAI.SmartAiState.Undefined:
					break;
				case SmartAI.SmartAiState.GroupPart:
					EscapeDestination = SmartAIMove.RandomNavMeshPoint(Entity.Group.Leader.transform.position, Entity.Data.PatrolRadius, 0);
					break;
				default:
					throw new ArgumentOutOfRangeException();
			}

			EscapeDestinationInited = true;
			Entity.Move.MoveTo(EscapeDestination);
		}

		public override void Execute()
		{
		}

		public override void Exit()
		{
			CurrentTarget = null;
			EscapeDestinationInited = false;
		}

	}
}
