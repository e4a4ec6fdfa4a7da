/*
 * Heals an IHealth target gradually over _time seconds, adding one slice per Execute until
 * ExecutionTime runs out, and Revert restarts the countdown.
 */
using GALMEZA.Interfaces.Survival;
using UnityEngine;

namespace GALMEZA.Reusable.Scriptable.Powerups
{
    [CreateAssetMenu(menuName = "ScriptableObjects/Effects/Heal Up")]
    public class ContinuousHealEffect : SimpleContiniousEffect
    {
        [SerializeField]
        private float _totalHeal;
        [SerializeField]
        private float _time;

        private IHealth _effected;

        [SerializeField]
        private float _executionTime;

        public float ExecutionTime
        {
            get{ return _executionTime; }
            set{ _executionTime = value; }
        }

        public override bool IsComplete => ExecutionTime <= 0;

        public override void ApplyTo(GameObject go)
        {
            base.ApplyTo(go);
            _effected = go.GetComponent<IHealth>();
        }

        public override void Revert()
        {
            base.Revert();
            ExecutionTime = _time;
        }
        public override void Exit()
        {

        }

        public override void Execute()
        {
            // Each tick adds _totalHeal times the elapsed time over _time. For example, _totalHeal
            // 30, _time 3 and deltaTime 0.5 give 5, and the last tick is capped by the remaining
            // ExecutionTime. With _time at 0 or less, each call adds the full _totalHeal.
            _effected.Health.CurrentValue += _time > 0 ? _totalHeal * Mathf.Min(Time.deltaTime, ExecutionTime) / _time : _totalHeal;
            // ExecutionTime can drop below zero, which IsComplete treats as done.
            ExecutionTime -= Time.deltaTime;
        }
    }
}
