/*
 * Chases the target at run speed by sampling the navmesh near it each frame and moving there. It
 * stops qualifying within half the attack range, the same distance at which AttackBehaviourState's
 * IsNear becomes true.
 */
using System;
using GALMEZA.Game.Person;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Serialization;

namespace GALMEZA.Game.AI.Person
{
    [Serializable]
    public class PursueBehaviourState : SmartAIBehaviourState
    {
        [SerializeField] private bool _isActive;
        [SerializeField] private NavMeshHit _hit;
        [SerializeField] private Vector3 _destination;

        private bool _samplerPosition;
        public override States StateID => States.Purscue;

        public override bool IsActive()
        {
            // SamplerPosition runs before IsNear, so a missing target returns false before IsNear
            // dereferences it.
            return _isActive = Entity.ShouldAttack() && Entity.Move.NavAgent.enabled && SamplerPosition && !IsNear();
        }

        public bool IsNear()
        {
            return (Entity.SelfTransform.position - Entity.TargetObject.transform.position).magnitude <
                   (Entity.Data.AttackDistance + Entity.AttackDistanceBonus) / 2;
        }

        /// <summary>
        /// Reading this has side effects. Each read snaps the target position to the navmesh within
        /// the attack range, with area mask 1 meaning area 0 only, and stores the result in
        /// _destination.
        /// </summary>
        bool SamplerPosition
        {
            get
            {
                if (!Entity.TargetObject) return false;
                _samplerPosition =  NavMesh.SamplePosition(Entity.TargetObject.transform.position, out _hit, Entity.Data.AttackDistance + Entity.AttackDistanceBonus, 1);
                _destination = _hit.position;
                return _samplerPosition;
            }
        }

        public override bool IsEnded()
        {
            // Always ended, so a higher-priority state can take over on any frame.
            return true;
        }

        public override void Enter()
        {
            Entity.Move.LerpSpeed(Entity.Data.RunSpeed);
        }

        public override void Execute()
        {
            if (SamplerPosition)
            {
                Entity.Move.MoveTo(_destination);
                Debug.DrawLine(Entity.SelfTransform.position, _destination);
            }
        }

        public override void Exit()
        {
        }
    }
}
