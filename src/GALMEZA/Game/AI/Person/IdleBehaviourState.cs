/*
 * Fallback state: IsActive always returns true. The state ends after a wait drawn from
 * randomWaitRange, when a target appears, or when health drops below 10%.
 */
using System;
using GALMEZA.Reusable;
using UnityEngine;

namespace GALMEZA.Game.AI.Person
{
    [Serializable]
    public class IdleBehaviourState : SmartAIBehaviourState
    {
        public RangedFloat randomWaitRange = new RangedFloat(2, 5);

        private float _timer;

        private float _nextStateTime;

        [SerializeField] private bool _isEnded;

        public override States StateID => States.Idle;

        public override bool IsActive()
        {
            return true;
        }

        public override bool IsEnded()
        {
            return _isEnded = (Time.time - _timer > _nextStateTime || Entity.TargetObject || Entity.Health.Percents < 0.1f) ;
        }

        public override void Enter()
        {
            Entity.Move.LerpSpeed(0);
            // Records the start time and draws this visit's wait, so each idle can last a
            // different time.
            _timer = Time.time;
            _nextStateTime = randomWaitRange.RandomValue;
        }

        public override void Execute()
        {
        }

        public override void Exit()
        {
        }
    }
}
