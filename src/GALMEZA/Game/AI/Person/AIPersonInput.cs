/*
 * Drives a PersonController from a NavMeshAgent. The agent plans the path. Each LateUpdate passes
 * its desired velocity, or the AgentLinkMover's on an off-mesh link, to the controller, and stops
 * the person inside the stopping distance. Root motion and agent rotation are off, so facing comes
 * from the controller's LookAt, aimed at the look target or the destination. The agent heads for
 * the look target only when UpdateDestination is called.
 */
using GALMEZA.Patterns;
using GALMEZA.Portable;
using GALMEZA.Game.Person;
using UnityEngine;
using UnityEngine.AI;
using GALMEZA.Game.Environment;
using GALMEZA.Portable.Singletons;

namespace GALMEZA.Game.AI.Person
{
	[RequireComponent(typeof(PersonController))]
	[RequireComponent(typeof(AgentLinkMover))]
	public class AIPersonInput : MonoBehaviour
	{
		public NavMeshAgent agent;
		public PersonController _PersonController;
		[SerializeField]
		private Transform _lookTarget;
		public AgentLinkMover _linkMover;
		public bool UpdateLook;
		public float remainingDistance;

		/// <summary>
		/// Moves whichever transform SetTarget last assigned.
		/// </summary>
		public void UpdateLookTarget(Vector3 position)
		{
			_lookTarget.position = position;
		}

		[ContextMenu("Init")]
		void Reset()
		{
			agent = GetComponentInChildren<NavMeshAgent>();
			_PersonController = GetComponent<PersonController>();
			_PersonController._animator.applyRootMotion = false;
			_linkMover = GetComponent<AgentLinkMover>();
			agent.updateRotation = false;
			agent.updatePosition = true;
		}
		void Start()
		{
			// With fireEvents off, AttackAnimatorEvents raises nothing for this animator.
			_PersonController._animator.fireEvents = false;
			_PersonController._animator.applyRootMotion = false;
			agent.updateRotation = false;
			agent.updatePosition = true;
		}

		void LateUpdate()
		{
			remainingDistance = agent.remainingDistance;
			if (agent.remainingDistance > agent.stoppingDistance)
			{
				_PersonController.MoveTo(
					agent.isOnOffMeshLink && _linkMover ? _linkMover.DesiredVelovicty : agent.desiredVelocity
				);
			}
			else
			{
				_PersonController.Move(0, 0, PersonInput.PersonMoveState.Run);
			}

			// Without UpdateLook the person faces its destination only while more than 2 units
			// remain, keeping its last facing near the goal.
			if (UpdateLook)
			{
				_PersonController.LookAt(_lookTarget.position);
			}
			else if (agent.remainingDistance > 2)
			{
				_PersonController.LookAt(agent.destination);
			}
		}

		public void SetTarget(Transform target)
		{
			_lookTarget = target;
		}

		[ContextMenu("UpdateDestination")]
		public void UpdateDestination()
		{
			if (_lookTarget != null)
			{
				agent.SetDestination(_lookTarget.position);
			}
		}
	}
}
