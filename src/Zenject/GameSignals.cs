/*
 * Zenject signal types that carry string arguments, where the last generic argument names the
 * signal type itself. PlayerSignal inherits GameSignal's two-string form.
 */
namespace Zenject
{
    public class GameSignal : Signal<string, string, GameSignal>
    { }

    public class CraftSignal : Signal<string, string, string, CraftSignal>
    { }

    public class PlayerSignal : GameSignal
    { }

    public class AttackSignal : Signal<string, string, string, AttackSignal>
    { }

    public class InventorySignal : Signal<string, string, string, InventorySignal>
    { }

    public class EventAggregatorSignal : Signal<string, EventAggregatorSignal>
    { }
}
