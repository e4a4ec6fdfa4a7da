/*
 * Halts movement and holds still until health reaches zero. Because IsActive always returns false,
 * SelectStates never picks it, so it is reached only by a direct state change.
 */
using System;
using GALMEZA.Reusable;
using UnityEngine;

namespace GALMEZA.Game.AI.Animals
{
    [Serializable]
    public class StayBehaviourState : SmartAIBehaviourState
    {
        public override States StateID => States.Stay;

        public override bool IsActive()
        {
            return false;
        }

        public override bool IsEnded()
        {
            return Entity.Health.Percents <= 0f;
        }

        public override void Enter()
        {
            Entity.Move.LerpSpeed(0);
        }

        public override void Execute()
        {
        }

        public override void Exit()
        {
        }
    }
}
