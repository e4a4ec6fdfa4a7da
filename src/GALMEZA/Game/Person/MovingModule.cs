/*
 * A character's walking: the pace of each move state in metres per second, the take-off speed of a
 * jump, how fast LookAt turns the character, and whether the look's turns turn the body
 * (EnableAdditiveRotate; off while the new-game cutscene holds the body).
 */
using System;

namespace GALMEZA.Game.Person
{
    [Serializable]
    public class MovingModule
    {
        public bool EnableAdditiveRotate = true;
        public float WalkSpeed = 2f;
        public float RunSpeed = 4f;
        public float CrouchSpeed = 1.2f;
        public float LaySpeed = 0.6f;
        public float SwimSpeed = 1.5f;
        public float JumpSpeed = 4.5f;
        public float TurnSpeed = 5f;

        public float SpeedFor(PersonInput.PersonMoveState state)
        {
            switch (state)
            {
                case PersonInput.PersonMoveState.Walk:
                    return WalkSpeed;
                case PersonInput.PersonMoveState.Run:
                case PersonInput.PersonMoveState.Jump:
                    return RunSpeed;
                case PersonInput.PersonMoveState.Crouch:
                    return CrouchSpeed;
                case PersonInput.PersonMoveState.Lay:
                    return LaySpeed;
                case PersonInput.PersonMoveState.Swim:
                    return SwimSpeed;
                default:
                    return 0;
            }
        }
    }
}
