/*
 * Usable objects expose an outline effector, an interaction time and an active flag, plus Use and
 * highlight toggles.
 */
using GALMEZA.Game.Environment;

namespace GALMEZA.Game.Interact
{
    public interface IInteractable
    {
        OutlineEffector OutlineEffector { get; set; }
        float InteractTime { get; }
        bool IsActive { get; }
        void Use();
        void UnHightlight();
        void HightLight();
    }
}
