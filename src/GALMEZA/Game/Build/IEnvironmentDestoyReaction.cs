/*
 * A reaction exposes the environment object it acts on through Eo, and receives enable, disable
 * and remove calls for that object.
 */
using GALMEZA.Game.Environment;

namespace GALMEZA.Game.Build
{
    /// <summary>
    /// Стратегия поведения при получении урона.
    /// Например менять модельку, или удалить или еще что-то. ДЛя этого объекта нужно передать адекватный Eo
    /// </summary>
    public interface IEnvironmentDestoyReaction
    {
        EnvironmentObject Eo { get; }
        void OnEnable();
        void OnDisable();
        void Remove();
    }
}
