/*
 * Pulls a grouped animal back when it strays: a leader returns to the group's position, and a
 * member heads for a random point just ahead of the leader. Single and undefined animals never
 * become eligible and count the state as ended at once.
 */
using UnityEngine;

namespace GALMEZA.Game.AI.Animals
{
	[System.Serializable]
	public class EvadeBehaviourState : SmartAIBehaviourState
	{
		public override States StateID => States.Evade;

		[SerializeField] private bool _isActive;
		[SerializeField] private bool _isEnded;
		[SerializeField] private Vector3 _destination;
		
		public override bool IsActive()
		{
			_isActive = false;
			switch (Entity.State)
			{
				case SmartAI.SmartAiState.GroupLeader:
					// Entry and end thresholds differ, so the state does not switch on and off
					// around one distance. A member with PatrolRadius 4 starts evading beyond 6
					// units from its leader, and IsEnded lets it stop only within 2 units.
					_isActive = DistanceToGroup() > Entity.Data.GroupPatrolRadius;
					break;
				case SmartAI.SmartAiState.GroupPart:
					_isActive = DistanceToLeader() > Entity.Data.PatrolRadius * 1.5f;
					break;
				case SmartAI.SmartAiState.Single:
					_isActive = false;
					break;
				default:
					_isActive = false;
					break;
			}

			return _isActive;
		}

		public float DistanceToGroup()
		{
			// Distance in the horizontal plane, ignoring height differences.
			return Vector3.Scale(Entity.SelfTransform.position - Entity.Group.transform.position, Vector3.one - Vector3.up).magnitude;
		}
		
		public float DistanceToLeader()
		{
			return Vector3.Scale(Entity.SelfTransform.position - Entity.Group.Leader.transform.position, Vector3.one - Vector3.up).magnitude;
		}

		public override bool IsEnded()
		{
			switch (Entity.State)
			{
				case SmartAI.SmartAiState.GroupLeader:
					_isEnded = DistanceToGroup() < Entity.Data.GroupPatrolRadius / 2;
					break;
				case SmartAI.SmartAiState.GroupPart:
					_isEnded = DistanceToLeader() < Entity.Data.PatrolRadius / 2;
					break;
				case SmartAI.SmartAiState.Single:
					_isEnded = true;
					break;
				default:
					_isEnded = true;
					break;
			}

			return _isEnded;
		}

		public override void Enter()
		{
			Entity.Move.LerpSpeed(Entity.Data.RunSpeed);
			switch (Entity.State)
			{
				case SmartAI.SmartAiState.GroupLeader:
					_destination = Entity.Group.transform.position;
					break;
				case SmartAI.SmartAiState.GroupPart:
					// Leader.forward is a unit vector, so the search centre is one unit in front
					// of the leader.
					_destination = SmartAIMove.RandomNavMeshPoint(Entity.Group.Leader.transform.position + Entity.Group.Leader.forward, Entity.Data.PatrolRadius / 2, 0);
					break;
				case SmartAI.SmartAiState.Undefined:
				case SmartAI.SmartAiState.Single:
				default:
					_destination =Entity.transform.position;
					break;
			}
			Entity.Move.MoveTo(_destination);
		}

		public override void Execute()
		{
			// If the destination has drifted more than PatrolRadius from the spot ahead of the
			// leader, a member picks a new point within PatrolRadius/3 around a spot
			// PatrolRadius/3 ahead of the leader.
			if (Vector3.Distance(_destination, Entity.Group.Leader.transform.position + Entity.Group.Leader.forward) > Entity.Data.PatrolRadius)
				switch (Entity.State)
				{
					case SmartAI.SmartAiState.GroupPart:
						_destination = SmartAIMove.RandomNavMeshPoint(Entity.Group.Leader.transform.position + Entity.Group.Leader.forward * Entity.Data.PatrolRadius / 3, Entity.Data.PatrolRadius / 3, 0);
						Entity.Move.MoveTo(_destination);
						break;
				}
		}

		public override void Exit() { }
	}
}
