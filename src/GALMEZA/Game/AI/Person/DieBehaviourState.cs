/*
 * Death state that activates when health is exactly zero. It makes the drop pickable if there is
 * one, moves the collider to the Interactable layer and sets the IsDead animator flag; Exit clears
 * the pickup and IsDead flags.
 */
using System;
using UnityEngine;

namespace GALMEZA.Game.AI.Person
{
    [Serializable]
    public class DieBehaviourState : SmartAIBehaviourState
    {
        public override States StateID => States.Die;

        public override bool IsActive()
        {
            return Entity.Health.Percents == 0;
        }

        public override void Enter()
        {
            if (Entity.Drop != null) Entity.Drop.IsPickupAble = true;
            Entity.RigidCollider.gameObject.layer = (int)Layers.PhysicLayers.Interactable;
            Entity.Animator.SetBool("IsDead", true);
        }

        public override void Execute()
        {
        }

        public override void Exit()
        {
            Entity.Drop.IsPickupAble = false;
            Entity.Animator.SetBool("IsDead", false);
        }

        /// <summary>
        /// Toggles every death effect at once, including stopping the nav agent and, when state is
        /// false, restoring the Default layer.
        /// </summary>
        public void SetActive(bool state)
        {
            Entity.Move.NavAgent.isStopped = state;

            Entity.Drop.IsPickupAble = state;
            Entity.RigidCollider.gameObject.layer = state ? (int)Layers.PhysicLayers.Interactable : (int)Layers.PhysicLayers.Default;
            Entity.Animator.SetBool("IsDead", state);
        }
    }
}
