/*
 * Base for weapon behaviours driven by PlayerAttack. Subclasses must provide the OnPeak hit logic
 * and a recharge coroutine. They may also override the start, pause and break checks and the begin
 * and end hooks, which do nothing by default.
 */
using System.Collections;
using UnityEngine;
using GALMEZA.Game.DataBase;
using GALMEZA.Game.Enums;

namespace GALMEZA.Game.Person.Attack
{
    public abstract class AttackWeaponBase : MonoBehaviour
    {
        public PlayerAttack PlayerAttack;

        public virtual AttackType Type => AttackType.Melee;
        
        /// <summary>
        /// By default an attack can start only while IsAttack is false. The Animator argument is
        /// ignored in favour of PlayerAttack.Animator.
        /// </summary>
        public virtual bool CanStart(Animator Animator) => !PlayerAttack.Animator.GetBool("IsAttack");
        
        public virtual void OnBegin(){}

        public abstract IEnumerator WaitForRecharge(Animator Animator, Weapon weapon);

        public virtual void OnEnd(){}

        public virtual bool PauseCondition() => false;

        public virtual bool BreakCondition() => false;

        public abstract void OnPeak(Ray ray);
    }
}
