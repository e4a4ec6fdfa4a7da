/*
 * Wanders a person AI between random navmesh points while it has no target. Enter picks a point
 * around the entity, its group or its leader and starts moving, and Execute blends walk and run
 * speed by the remaining distance. The state ends on getting within one unit, on finding a target,
 * or when no destination is set, and Exit zeroes the destination.
 */
using System;
using GALMEZA.Reusable;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Serialization;

namespace GALMEZA.Game.AI.Person
{
    [Serializable]
    public class PatrolBehaviourState : SmartAIBehaviourState
    {
        public float _sqrMagnitude;

        [SerializeField] private bool _isActive;

        public bool EscapeDestinationInited;

        public Vector3 PatrolDestination;

        public RangedFloat WalkRunDistance = new RangedFloat(10, 20);

        private NavMeshHit hit = new NavMeshHit();

        public override States StateID => States.Patrol;

        /// <summary>
        /// Horizontal squared distance to the destination, cached in _sqrMagnitude.
        /// </summary>
        public float SqrMagnitude => _sqrMagnitude =
            Vector3.ProjectOnPlane(PatrolDestination - Entity.SelfTransform.position, Vector3.up).sqrMagnitude;

        public override bool IsActive()
        {
            // Outside this state PatrolDestination is Vector3.zero, so this compares the distance
            // from the world origin with the agent's stopping distance.
            return _isActive = SqrMagnitude > Mathf.Pow(Entity.Move.NavAgent.stoppingDistance, 2) &&
                               !Entity.TargetObject;
        }

        public override bool IsEnded()
        {
            return Entity.TargetObject || (!EscapeDestinationInited || SqrMagnitude < 1);
        }

        public override void Enter()
        {
            PatrolDestination = CalculateDestination(Entity);
            EscapeDestinationInited = true;

            Entity.Move.MoveTo(PatrolDestination);
        }

        public override void Execute()
        {
            // Blends from walk to run by WalkRunDistance.Percents of the distance; WalkSpeed 2,
            // RunSpeed 6 and a value of 0.5 give 4.
            float value = WalkRunDistance.Percents(Mathf.Sqrt(SqrMagnitude));
            Entity.Move.LerpSpeed(Entity.Data.WalkSpeed + (Entity.Data.RunSpeed - Entity.Data.WalkSpeed) * value);
        }

        public override void Exit()
        {
            EscapeDestinationInited = false;
            PatrolDestination = Vector3.zero;
        }

        public Vector3 CalculateDestination(SmartAI entity)
        {
            Vector3 origin = entity.SelfTransform.position;
            float range = 0;
            switch (Entity.State)
            {
                case SmartAI.SmartAiState.GroupLeader:
                    range = entity.Data.GroupPatrolRadius;
                    origin = entity.Group.transform.position;
                    break;
                case SmartAI.SmartAiState.GroupPart:
                    range = entity.Data.GroupPatrolRadius;
                    origin = entity.Group.Leader.position;
                    break;
                case SmartAI.SmartAiState.Single:
                    range = entity.Data.PatrolRadius;
                    // Singles search around a point a third of PatrolRadius ahead, which biases
                    // wandering forward.
                    origin = entity.SelfTransform.position + entity.SelfTransform.forward * entity.Data.PatrolRadius/3;
                    break;
                default:
                    // Other state values leave range at 0, so the point is sampled at the entity's
                    // own position.
                    UnityEngine.Debug.LogWarning("Entity.State Warning");
                    break;
            }
            return SmartAIMove.RandomNavMeshPoint(origin, range);
        }
    }
}
