/*
 * Offers Order: Stay to a tamed, living animal not already in Stay and switches its state machine
 * to Stay, so for such an animal exactly one of the two orders is offered.
 */
using GALMEZA.Game.Interact;
using UnityEngine;

namespace GALMEZA.Game.AI.Tame
{
    public class OrderStayTameState : InteractableBase
    {
        public SmartAITame Entity;
        
        public override bool IsActive => Entity && Entity.IsTamed && !Entity.IsDead && !Entity.Entity._Behaviour.CheckState(States.Stay);

        public override string MenuName => "Order: Stay";

        public override IconPath IconName => IconPath.MenuIcon;

        public override void Use()
        {
            Entity.Entity._Behaviour.StateMachine.ChangeState(States.Stay);
        }
    }
}
