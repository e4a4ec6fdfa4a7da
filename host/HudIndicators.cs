using GALMEZA.Game.Person.UI;
using GALMEZA.Game.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    // ---- The Hud's survival bars: health, hunger, thirst and energy, each a fill and its percent (the
    // Hud the new-game cutscene hides), and the compass ----
    public static partial class GameScene
    {
        static void BuildHudIndicators(GameCanvasUIController hud)
        {
            Transform stats = Widgets.Panel("Stats", hud);
            hud.Hud = stats.gameObject;
            Indicator<PlayerHealthIndicator>("Health", stats);
            Indicator<PlayerHungerIndicator>("Hunger", stats);
            Indicator<PlayerThristIndicator>("Thirst", stats);
            Indicator<PlayerEnergyIndicator>("Energy", stats);
            // the compass strip, moved with the player's look
            Objects.Make("Strip", Widgets.Panel("Compass", hud), typeof(RectTransform)).AddComponent<CompassUIController>();
        }

        static void Indicator<T>(string name, Transform parent) where T : PlayerBaseIndicator
        {
            Image fill = Objects.Make(name, parent, typeof(RectTransform)).AddComponent<Image>();
            fill.gameObject.AddComponent<T>().Set("_fillImage", fill).Set("_displayText", Widgets.Label("Value", fill));
        }
    }
}
