/*
 * The aim IK of a character's arms (the hands reaching where the character looks, e.g. onto the
 * chest in the new-game cutscene): Weight blends it in, UseWeight says the Weight given holds.
 */
using System;

namespace GALMEZA.Game.Person
{
    [Serializable]
    public class AimIK
    {
        public bool UseWeight;
        public float Weight;
    }
}
