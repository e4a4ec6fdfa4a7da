/*
 * Taming stops the nav agent, moves the collider to the Interactable layer and plays the death
 * pose. IsActive is always false, so the state is entered only by a direct state change.
 */
using System;
using GALMEZA.Reusable;
using UnityEngine;

namespace GALMEZA.Game.AI.Animals
{
    [Serializable]
    public class TameBehaviourState : SmartAIBehaviourState
    {
        public override States StateID => States.Tame;
        public override bool IsActive()
        {
            return false;
        }
        public override void Enter()
        {
            Entity.Move.NavAgent.isStopped = true;
            Entity.RigidCollider.gameObject.layer = (int)Layers.PhysicLayers.Interactable;
            Entity.Animator.SetBool("IsDead", true);
        }

        public override void Execute()
        {
        }

        public override void Exit()
        {
            // Only the IsDead flag is reverted; the layer and the stopped agent stay as Enter set
            // them.
            Entity.Animator.SetBool("IsDead", false);
        }
    }

}
