/*
 * Melee attack for person AIs, driven by the AttackProgress animator parameter. It becomes
 * eligible when the entity should attack, the cooldown has passed, no attack animation is running
 * and the target is within half the attack range. Enter and SetActive raise IsAttack and give look
 * control to the AI input, and Execute keeps facing the target. The damage is applied in Exit, and
 * the cooldown counts from the last frame the animation was at rest, not from Enter.
 */
using System;
using GALMEZA.Game.Person;
using GALMEZA.Reusable;
using UnityEngine;

namespace GALMEZA.Game.AI.Person
{
    [Serializable]
    public class AttackBehaviourState : SmartAIBehaviourState
    {
        public AIPersonInput _PersonInput;

        [SerializeField] private bool _isActive;

        [SerializeField] private bool _isEnded;

        [SerializeField] private float _timer;

        [SerializeField] private float attackTimer;

        public float RotationSpeed = 1;

        public override States StateID => States.Attack;

        public override bool IsActive()
        {
            _isActive = Entity.ShouldAttack() && IsCooldowned() && !IsAttackInProgress() && IsNear();
            return _isActive;
        }

        public bool IsNear()
        {
            // Uses half the attack range: with AttackDistance 2 and bonus 1, the target must be
            // closer than 1.5.
            return (Entity.SelfTransform.position - Entity.TargetObject.transform.position).magnitude <
                   (Entity.Data.AttackDistance + Entity.AttackDistanceBonus) / 2;
        }

        public bool IsAttackInProgress()
        {
            // AttackProgress values 0, 1 and 2 are rest points; any value between them counts as
            // an attack in motion.
            return Entity.Animator.GetFloat("AttackProgress") != 0 &&
                   Entity.Animator.GetFloat("AttackProgress") != 1 &&
                   Entity.Animator.GetFloat("AttackProgress") != 2;
        }

        public bool IsCooldowned()
        {
            return Time.time - _timer > Entity.Data.AttackRate;
        }

        public override bool IsEnded()
        {
            // Needs the animation at rest and more than half of AttackRate spent in this state;
            // AttackRate 2 keeps the attack going for over 1 second.
            return _isEnded = !IsAttackInProgress() && attackTimer > Entity.Data.AttackRate / 2;
        }

        public override void Enter()
        {
            Entity.Move.LerpSpeed(0);
            _timer = Time.time;
            if(Entity.AttackSounds) Entity.AttackSounds.Play(Entity.AudioSource);
            SetActive(true);
        }

        public override void Execute()
        {
            if (Entity.TargetObject == null) return;
            // Aims the input's look at the centre of the target's collider rather than its pivot.
            if (_PersonInput) _PersonInput.UpdateLookTarget(Entity.TargetObject.RigidCollider.bounds.center);
            Entity.SelfTransform.forward = Vector3.Lerp(Entity.SelfTransform.forward, Vector3.ProjectOnPlane(Entity.TargetObject.transform.position - Entity.SelfTransform.position, Vector3.up).normalized, Time.deltaTime * RotationSpeed);
            attackTimer += Time.deltaTime;
            // While the animation is at rest, the cooldown start keeps moving forward, so
            // IsCooldowned counts from the end of the attack.
            if (!IsAttackInProgress())
                _timer = Time.time;
        }

        public override void Exit()
        {
            attackTimer = 0;
            SetActive(false);

            if (Entity.TargetObject != null)
            {
                // The hit is delivered on leaving the state, with this entity's transform passed
                // as the source.
                Entity.TargetObject.GetDamage(Entity.Data.DamageScores, Entity.Data.DefensePenetration, Entity.transform);
            }
        }

        public void SetActive(bool state)
        {
            if (_PersonInput)
                _PersonInput.UpdateLook = state;
            
            Entity.Animator.SetBool("IsAttack", state);
        }
    }
}
