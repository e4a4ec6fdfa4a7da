/*
 * Holds an animal still for a random wait, 5 to 10 seconds by default, and serves as a fallback
 * because it is always eligible.
 */
using GALMEZA.Reusable;
using UnityEngine;

namespace GALMEZA.Game.AI.Animals
{
    [System.Serializable]
    public class IdleBehaviourState : SmartAIBehaviourState
    {
        private float _timer;

        private float _nextStateTime;
        [SerializeField] private bool _isEnded;
        
        public override States StateID => States.Idle;
        [SerializeField] private RangedFloat _randomWaitRange = new RangedFloat(5f, 10f);

        public override bool IsActive()
        {
            return true;
        }

        public override bool IsEnded()
        {
            // Idle also ends early when a target appears or health falls below 0.1, without
            // waiting out the timer.
            _isEnded = Time.time - _timer > _nextStateTime || Entity.TargetObject || Entity.Health.Percents < 0.1f;
            return _isEnded;
        }

        public override void Enter()
        {
            Entity.Move.LerpSpeed(0);
            _timer = Time.time;
            _nextStateTime = _randomWaitRange.RandomValue;
        }

        public override void Execute()
        {
           
        }

        public override void Exit()
        {
            
        }
    }
}
