/*
 * Behaviour states for creature AI, numbered implicitly from Idle 0 to Stay 10.
 */
using GALMEZA.Game.AI;

namespace GALMEZA.Game.AI {
    public enum States
    {
        Idle,
        Patrol,
        Escape,
        Purscue,
        Attack,
        Evade,
        Tame,
        Die,
        Swim,
        SpecialAttack,
        Stay
    }
}
