/*
 * Pulls a group member back towards its group once it strays beyond PatrolRadius, and releases it
 * only inside half that radius. With PatrolRadius 10, the return starts past 10 units and stops
 * under 5.
 */
using System;

namespace GALMEZA.Game.AI.Person
{
    [Serializable]
    public class EvadeBehaviourState : SmartAIBehaviourState
    {
        public override States StateID => States.Evade;

        public override bool IsActive()
        {
            return Entity.Group && Distance() > Entity.Data.PatrolRadius;
        }

        public float Distance()
        {
            return (Entity.SelfTransform.position - Entity.Group.transform.position).magnitude;
        }

        public override bool IsEnded()
        {
            return !Entity.Group || Distance() < Entity.Data.PatrolRadius / 2;
        }

        public override void Enter()
        {
            Entity.Move.LerpSpeed(Entity.Data.RunSpeed);
        }

        public override void Execute()
        {
            if (!Entity.Group)
                return;

            // Re-targeted every frame because the group moves.
            Entity.Move.NavAgent.SetDestination(Entity.Group.transform.position);
        }

        public override void Exit()
        {
        }
    }
}
