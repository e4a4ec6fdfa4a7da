/*
 * Flee state for person AIs that are not more powerful than their target. On Enter it picks a
 * random navmesh point and sends the agent there: near the group leader for group members, or away
 * from the target for singles and leaders. Execute keeps easing to run speed, and the state ends
 * within one unit of that point or on death. Exit clears EscapeDestinationInited so the next
 * escape picks a fresh point.
 */
using System;
using UnityEngine;

namespace GALMEZA.Game.AI.Person
{
    [Serializable]
    public class EscapeBehaviourState : SmartAIBehaviourState
    {
        public float _sqrMagnitude;

        [SerializeField] private bool _isDebug;

        [SerializeField] private bool _isActive;

        public Vector3 EscapeDestination;
        public bool EscapeDestinationInited;

        public override States StateID => States.Escape;

        /// <summary>
        /// Horizontal squared distance: scaling by (1,0,1) drops the height difference. The value
        /// is cached in _sqrMagnitude for the inspector.
        /// </summary>
        public float SqrMagnitude =>
            _sqrMagnitude = Vector3.Scale(Entity.SelfTransform.position - EscapeDestination, Vector3.one - Vector3.up).sqrMagnitude;

        public float SqrStopingDistance => 1;

        public override bool IsActive()
        {
            if (_isDebug)
            {
                UnityEngine.Debug.Log("  Entity.TargetObject " + Entity.TargetObject);
                UnityEngine.Debug.Log("  !Entity.IsPowerGreater(Entity.TargetObject) " + !Entity.IsPowerGreater(Entity.TargetObject));
                UnityEngine.Debug.Log("    (EscapeDestination" + (!EscapeDestinationInited || SqrMagnitude > SqrStopingDistance *SqrStopingDistance));
            }

            // Before a destination is chosen the distance test is skipped, so an entity with a
            // target it is not stronger than always qualifies.
            return _isActive = Entity.TargetObject &&
                               !Entity.IsPowerGreater(Entity.TargetObject) &&
                               (!EscapeDestinationInited ||
                                SqrMagnitude >
                                SqrStopingDistance);
        }

        public override bool IsEnded()
        {
            return (EscapeDestinationInited && SqrMagnitude < SqrStopingDistance * SqrStopingDistance) || Entity.Health.Percents <= 0f;
        }

        public override void Enter()
        {
            switch (Entity.State)
            {
                case SmartAI.SmartAiState.GroupPart:
                    EscapeDestination = SmartAIMove.RandomNavMeshPoint(Entity.Group.Leader.position,
                        Entity.Data.PatrolRadius);
                    break;
                case SmartAI.SmartAiState.Single:
                case SmartAI.SmartAiState.GroupLeader:
                    // Centres the search one ReactionRadius away from the target. With self at the
                    // origin, target at (3,0,0) and radius 10, the centre is (-10,0,0), and the
                    // point is then drawn within 10 of that centre.
                    EscapeDestination = SmartAIMove.RandomNavMeshPoint(Entity.SelfTransform.position +
                        (Entity.SelfTransform.position - Entity.TargetObject.transform.position).normalized * Entity.Data.ReactionRadius, 
                        Entity.Data.ReactionRadius);
                    break;
                default:
                    // Any other state value keeps the previous EscapeDestination.
                    UnityEngine.Debug.LogWarning("Entity.State Warning");
                    break;
            }

            EscapeDestinationInited = true;

            Entity.Move.NavAgent.SetDestination(EscapeDestination);
        }

        public override void Execute()
        {
            Entity.Move.LerpSpeed(Entity.Data.RunSpeed);
        }

        public override void Exit()
        {
            EscapeDestinationInited = false;
        }
    }
}
