/*
 * Base of the bodies that are told where to go and where to look: the player's and humanoid NPCs'
 * character controller (PersonController) and the creatures' navigation mover (SmartAIMove).
 */
using GALMEZA.Game.Person;
using UnityEngine;

namespace GALMEZA.Game.AI
{
    public abstract class MoveController : MonoBehaviour
    {
        public abstract void Move(float _horizontalInput, float _verticalInput, PersonInput.PersonMoveState state);

        public abstract void MoveTo(Vector3 worldPosition);

        public abstract void LookDelta(float _horizontalInput, float _verticalInput);

        public abstract void LookAt(Vector3 position);
    }
}
