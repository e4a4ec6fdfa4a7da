/*
 * Drives an animal's melee attack. The state becomes eligible when the animal should attack, is
 * within attack range and is off cooldown. While it runs, the animal turns toward the target and a
 * timer advances, and damage is dealt when the state is left.
 */
using GALMEZA.Reusable;
using UnityEngine;
using Random = UnityEngine.Random;

namespace GALMEZA.Game.AI.Animals
{
	[System.Serializable]
	public class AttackBehaviourState : SmartAIBehaviourState
	{
		public override States StateID => States.Attack;
		public const string AttackRandom = "AttackRandom";
		public const string MoveRandom = "MoveRandom";

		[SerializeField] private bool _isActive;
		[SerializeField] private bool _isEnded;
		private float _timer;
		[SerializeField] private float attackTimer;

		[SerializeField] RangedFloat AttackVariants = new RangedFloat(0, 0);

		public float RotationSpeed = 1f;

		public override bool IsActive()
		{
			// The attack window is the first half of AttackRate, and cooldown counts from the last
			// frame of that window. With AttackRate 2, the window lasts until attackTimer passes 1
			// second, and a new attack is allowed 2 seconds after that.
			_isActive = Entity.ShouldAttack() && IsCooldowned() && IsAttackInProgress() && IsNear();
			return _isActive;
		}

		public bool IsNear()
		{
			return Entity.TargetObject &&
			       (Entity.SelfTransform.position - Entity.TargetObject.transform.position).magnitude < Entity.Data.AttackDistance + Entity.AttackDistanceBonus;
		}

		public bool IsAttackInProgress() => attackTimer <= Entity.Data.AttackRate / 2;

		public bool IsCooldowned()
		{
			return Time.time - _timer > Entity.Data.AttackRate;
		}

		public override bool IsEnded()
		{
			return _isEnded = !IsAttackInProgress() && Entity.Animator.GetCurrentAnimatorStateInfo(1).IsName("Default");
		}

		public override void Enter()
		{
			Entity.Move.LerpSpeed(0);
			Entity.Animator.SetTrigger("Attack");
			if (AttackVariants.MaxValue > 0)
			{
				Entity.Animator.SetInteger(AttackRandom, Mathf.RoundToInt(AttackVariants.RandomValue));
			}

			if (Entity.AttackSounds)
			{
				Entity.AttackSounds.Play(Entity.AudioSource);
			}
		}

		public override void Execute()
		{
			if (!Entity.TargetObject)
			{
				return;
			}

			Entity.SelfTransform.forward = Vector3.Lerp(Entity.SelfTransform.forward, Vector3.ProjectOnPlane(Entity.TargetObject.transform.position - Entity.SelfTransform.position, Vector3.up).normalized,
				Time.deltaTime * RotationSpeed);
			attackTimer += Time.deltaTime;
			// Once the window closes, this restamps _timer every frame, so IsCooldowned measures
			// from the most recent frame spent in this state.
			if (!IsAttackInProgress()) _timer = Time.time;
		}

		public override void Exit()
		{
			attackTimer = 0;
			// Damage lands here on exit, not on entry, after attackTimer is reset so the next
			// attack starts with a fresh window.
			if (Entity.TargetObject != null) Entity.TargetObject.GetDamage(Entity.Data.DamageScores, Entity.Data.DefensePenetration, Entity.transform);
			Entity.Animator.ResetTrigger("Attack");
		}
	}
}
