/*
 * Fills the pursuit slot for animals. It only reports eligibility when a damaging creature has a
 * target beyond attack range and an enabled nav agent; its Enter, Execute and Exit do nothing.
 */
using System;
using UnityEngine;
using UnityEngine.Serialization;

namespace GALMEZA.Game.AI.Animals
{
    [Serializable]
    public class SwimBehaviourState : SmartAIBehaviourState
    {
        private Vector3 newDestPos;
        private Vector3 oldRot;
        private float rotSpeed = 15;

        [SerializeField] private bool _isActive;

        public override States StateID => States.Purscue;

        /// <summary>
        /// The distance test is the inverse of SpecialAttackBehaviourState's range check, so the
        /// two states split at AttackDistance plus AttackDistanceBonus.
        /// </summary>
        public override bool IsActive()
        {
            _isActive = Entity.Data.DamageScores > 0 &&
                        Entity.TargetObject &&
                        Entity.Move.NavAgent.enabled &&
                        (Entity.SelfTransform.position - Entity.TargetObject.transform.position).magnitude >
                        Entity.Data.AttackDistance + Entity.AttackDistanceBonus;
            return _isActive;
        }

        public override bool IsEnded()
        {
            // Always ended, so any higher-priority active state can replace it at the next
            // selection.
            return true;
        }

        public override void Enter()
        {
        }

        public override void Execute()
        {
        }

        public override void Exit()
        {
        }
    }
}
