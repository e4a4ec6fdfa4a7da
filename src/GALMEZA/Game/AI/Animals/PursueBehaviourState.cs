/*
 * Chases a target the animal should attack by steering every frame to a point in front of the
 * target, short of it by half the attack reach. The state is eligible only while the agent is
 * enabled, the target's position lies near the NavMesh and the animal has not reached that point.
 * IsEnded is always true.
 */
using UnityEngine;
using UnityEngine.AI;

namespace GALMEZA.Game.AI.Animals
{
	[System.Serializable]
	public class PursueBehaviourState : SmartAIBehaviourState
	{
		public override States StateID => States.Purscue;

		[SerializeField] private bool _isDebug;

		[SerializeField] private bool _isActive;
		NavMeshHit _hit;
		public override bool IsActive()
		{
			if (_isDebug)
			{
				Debug.DrawLine(Entity.SelfTransform.position, Destination, Color.red);
				Debug.DrawLine(Entity.SelfTransform.position, Destination, Color.red);
				Debug.Log($"Entity.FoodChainCheck()  {Entity.ShouldAttack()}");
				Debug.Log($"SamplerPosition {SamplerPosition}");
				Debug.Log($"IsNear {IsNear()}");
			}
			// The TargetObject check comes first because SamplerPosition and IsNear both
			// dereference the target.
			return _isActive = Entity.TargetObject && Entity.ShouldAttack() && Entity.Move.NavAgent.enabled && SamplerPosition && !IsNear();
		}

		public float StopDistance => Entity.Data.AttackDistance + Entity.AttackDistanceBonus;
		/// <summary>
		/// With StopDistance 3, the target at the origin and the animal at (10,0,0), the
		/// destination is (1.5,0,0).
		/// </summary>
		public Vector3 Destination => Entity.TargetObject.transform.position - (Entity.TargetObject.transform.position - Entity.transform.position).normalized * StopDistance / 2;

		public bool IsNear()
		{
			return (Entity.SelfTransform.position - Destination).magnitude < StopDistance / 2;
		}

		public override bool IsEnded()
		{
			return true;
		}

		public bool CanReach()
		{
			return Entity.Move.NavAgent.remainingDistance > Entity.Data.AttackDistance;
		}

		public bool IsOutOfReach()
		{
			return (Entity.SelfTransform.position - Destination).magnitude >
			       Entity.Data.AttackDistance + Entity.AttackDistanceBonus;
		}

		[SerializeField] bool SamplerPosition => NavMesh.SamplePosition(Entity.TargetObject.transform.position, out _hit, Entity.Data.AttackDistance + Entity.AttackDistanceBonus, 1);

		public override void Enter()
		{
			Entity.Move.LerpSpeed(Entity.Data.RunSpeed);
		}

		public override void Execute()
		{
			Entity.Move.MoveTo(Destination);
		}

		public override void Exit()
		{
		}
	}
}
