/*
 * Melee attack for animals. It becomes eligible once a target is in range and AttackRate seconds
 * have passed since the last Enter. It deals its damage immediately on Enter, turns to face the
 * target while running, and ends when animator layer 1 is back in its Default state.
 */
using System;
using GALMEZA.Reusable;
using UnityEngine;

namespace GALMEZA.Game.AI.Animals
{
    [Serializable]
    public class SpecialAttackBehaviourState : SmartAIBehaviourState
    {
        [SerializeField] private bool _isActive;

        [SerializeField] private float _timer;

        [SerializeField] private float attackTimer;

        public float RotationSpeed = 1;

        public override States StateID => States.Attack;


        /// <summary>
        /// The result is true only when target and data exist, the cooldown has elapsed, the
        /// creature can deal damage, and the target is closer than AttackDistance plus
        /// AttackDistanceBonus. It is also kept in _isActive for the inspector.
        /// </summary>
        public override bool IsActive()
        {
            return _isActive = Entity.TargetObject && 
                               Entity.Data != null && 
                               Time.time - _timer > Entity.Data.AttackRate &&
                               Entity.Data.DamageScores > 0 &&
                               (Entity.SelfTransform.position - Entity.TargetObject.transform.position).magnitude < Entity.Data.AttackDistance + Entity.AttackDistanceBonus;
        }

        public override bool IsEnded()
        {
            // Layer 1 returning to the state named Default marks the attack animation as finished.
            return Entity.Animator.GetCurrentAnimatorStateInfo(1).IsName("Default");
        }

        public override void Enter()
        {
            Entity.Move.LerpSpeed(0);
            Entity.Animator.SetTrigger("Attack");

            _timer = Time.time;
            // Damage lands at the start of the attack, not at a point in the animation.
            Entity.TargetObject.GetDamage(Entity.Data.DamageScores, 10);

            if (Entity.AttackSounds) Entity.AttackSounds.Play(Entity.AudioSource);

            attackTimer = 0;
        }

        public override void Execute()
        {
            // Turns only around the vertical axis. Each frame covers deltaTime*RotationSpeed of
            // the gap, so 0.02 s at speed 1 moves 2% of the way.
            Entity.SelfTransform.forward = Vector3.Lerp(Entity.SelfTransform.forward, Vector3.ProjectOnPlane(Entity.TargetObject.transform.position - Entity.SelfTransform.position, Vector3.up).normalized, Time.deltaTime * RotationSpeed);
        }

        public override void Exit()
        {
            // Clears a trigger the animator has not consumed, so it cannot start another attack
            // later.
            Entity.Animator.ResetTrigger("Attack");
        }
    }
}
