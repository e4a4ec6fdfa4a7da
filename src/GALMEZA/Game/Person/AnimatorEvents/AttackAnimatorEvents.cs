/*
 * Raises a static, shared OnDefaultStateEnter event each time an animator with fireEvents on
 * enters the state this behaviour sits on; subscribers are not told which animator.
 */
using System;
using UnityEngine;

namespace GALMEZA.Game.Person.AnimatorEvents
{
    public class AttackAnimatorEvents : StateMachineBehaviour
    {
        public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            if (animator.fireEvents)
            {
                if (OnDefaultStateEnter != null)
                {
                    OnDefaultStateEnter();
                }
            }
        }

        public static event Action OnDefaultStateEnter;
    }
}
