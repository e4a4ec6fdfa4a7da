/*
 * Spear attack that keeps the AttackWeapon base behaviour, bound to the Spear type.
 */
using GALMEZA.Game.Enums;
using GALMEZA.Game.Person.Attack;

namespace GALMEZA.Game.Person.Attack
{
    public class SpearAttack : AttackWeapon
    {
        public override AttackType Type => AttackType.Spear;
    }
}
