/*
 * Pursuit-slot state for a damaging entity whose target is beyond full attack range and whose nav
 * agent is enabled. It steers the agent straight at the target's position every frame and always
 * reports ended, so any higher-priority active state can replace it.
 */
using System;
using UnityEngine;

namespace GALMEZA.Game.AI.Person
{
    [Serializable]
    public class SwimBehaviourState : SmartAIBehaviourState
    {
        private Vector3 newDestPos;
        private Vector3 oldRot;

        [SerializeField] private bool _isActive;

        public Vector3 RunDestination;

        private float rotSpeed = 15;

        public override States StateID => States.Purscue;

        public override bool IsActive()
        {
            // Uses the full attack range, unlike the half range in PursueBehaviourState.
            _isActive = Entity.Data.DamageScores > 0 &&
                        Entity.TargetObject &&
                        Entity.Move.NavAgent.enabled &&
                        (Entity.SelfTransform.position - Entity.TargetObject.transform.position).magnitude >
                        Entity.Data.AttackDistance + Entity.AttackDistanceBonus;
            return _isActive;
        }

        public override bool IsEnded()
        {
            return true;
        }

        public override void Enter()
        {
        }

        public override void Execute()
        {
            Entity.Move.MoveTo(Entity.TargetObject.transform.position);
        }

        public override void Exit()
        {
        }
    }
}
