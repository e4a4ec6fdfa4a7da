/*
 * Sends an animal that has no target and is not tamed to a random NavMesh point around its patrol
 * centre. Its speed scales between walking and running by how far the point still is. The point is
 * picked on entry and cleared on exit, and the state stays eligible until the animal is within one
 * unit of it horizontally.
 */
using System;
using GALMEZA.Reusable;
using UnityEngine;
using UnityEngine.AI;

namespace GALMEZA.Game.AI.Animals
{
	[Serializable]
	public class PatrolBehaviourState : SmartAIBehaviourState
	{
		public override States StateID => States.Patrol;

		public RangedFloat WalkRunDistance = new RangedFloat(10, 20);

		private NavMeshHit hit;
		public Vector3 PatrolDestination;
		public float _sqrMagnitude;
		public float SqrMagnitude
		{
			get
			{
				_sqrMagnitude = Vector3.ProjectOnPlane(PatrolDestination - Entity.SelfTransform.position, Vector3.up).sqrMagnitude;
				return Vector3.ProjectOnPlane(PatrolDestination - Entity.SelfTransform.position, Vector3.up).sqrMagnitude;
			}
		}
		[SerializeField] private bool _isActive;
		
		public override bool IsActive()
		{
			return _isActive = !Entity.TargetObject && !IsDestinationReached() && !(Entity.SmartAiTame && Entity.SmartAiTame.IsTamed);
		}

		public bool IsDestinationReached()
		{			
			return SqrMagnitude < 1;
		}
		
		public override void Enter()
		{
			PatrolDestination = CalculateDestination(Entity);
			Entity.Move.MoveTo(PatrolDestination);
		}

		public Vector3 CalculateDestination(SmartAI entity)
		{
			Vector3 center = Vector3.zero;
			float radius = 0;

			// The state is read from Entity, while the radius and centre come from the entity
			// argument. An Undefined state only logs a warning and samples around the world origin
			// with radius zero.
			switch (Entity.State)
			{
				case SmartAI.SmartAiState.GroupLeader:
					radius = entity.Data.GroupPatrolRadius;
					center = entity.Group.transform.position;
					break;
				case SmartAI.SmartAiState.GroupPart:
					radius = entity.Data.GroupPatrolRadius;
					center = entity.Group.Leader.position;
					break;
				case SmartAI.SmartAiState.Single:
					radius = entity.Data.PatrolRadius;
					center = entity.SelfTransform.position;
					break;
				case SmartAI.SmartAiState.Undefined:
				default:
					Debug.LogWarning("Entity.State Warning");
					break;
			}

			return SmartAIMove.RandomNavMeshPoint(center, radius, 0);
		}

		public override void Execute()
		{
		    // A Percents result of 0 gives WalkSpeed and 1 gives RunSpeed; values in between blend
		    // linearly.
		    float val = WalkRunDistance.Percents(Mathf.Sqrt(SqrMagnitude));
			Entity.Move.LerpSpeed(Entity.Data.WalkSpeed + (Entity.Data.RunSpeed - Entity.Data.WalkSpeed) * val);
		}

		public override void Exit()
		{
			PatrolDestination = Vector3.zero;
		}
	}
}
