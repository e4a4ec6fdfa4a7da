/*
 * Contract for world objects that take hits: GetDamage receives the amount, the defence
 * penetration, the sender's transform, the hit point and the collider, and Destroy returns a bool.
 */
using UnityEngine;

namespace GALMEZA.Game.Environment {
    /// <summary>
    /// Интерфейс для игрового объекта
    /// </summary>
    interface IEnviromentObject  {
        bool Destroy();
        void GetDamage(float damage, float defensePenetration, Transform sender, Vector3 hitPoint, Collider hitCollider);
        bool IsHitable { get; }
    }
}
