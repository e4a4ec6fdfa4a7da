/*
 * Offers the Order: Default interaction while a tamed animal's behaviour is in Stay, and using it
 * switches the behaviour state machine back to Idle.
 */
using GALMEZA.Game.Interact;
using UnityEngine;

namespace GALMEZA.Game.AI.Tame
{
    public class OrderDefaultTameState : InteractableBase
    {
        public SmartAITame Entity;
        
        public override bool IsActive => Entity && Entity.IsTamed && Entity.Entity._Behaviour.CheckState(States.Stay);

        public override string MenuName => "Order: Default";

        public override IconPath IconName => IconPath.MenuIcon;

        public override void Use()
        {
            Entity.Entity._Behaviour.StateMachine.ChangeState(States.Idle);
        }
    }
}
