/*
 * Shows, tints and hides a border image on a slot, picking the tint from an eleven-entry table by
 * tir. Clearing the module hides the border after the base clearing runs.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GALMEZA.Portable.UI.Modules
{
    public class BorderUIModule : SimpleUIModule
    {
        [Header("Border")]
        [SerializeField]
        private Image _border;
        /// <summary>
        /// Indexes 0 to 10 are valid. The inspector can change these entries, and the DefaultColor
        /// context-menu command restores them.
        /// </summary>
        public Color[] TirColors = new Color[]
        {
            Color.white, // 0
            Color.grey + Color.green, // 1
            Color.grey + Color.yellow, // 2
            Color.grey + Color.cyan, // 3
            Color.grey + Color.blue + Color.cyan / 2, // 4
            Color.grey + Color.blue, // 5
            Color.grey + Color.magenta, // 6
            Color.grey + Color.red + Color.grey / 3, // 7
            Color.grey + Color.red + Color.grey / 2, // 8
            Color.grey + Color.red, // 9
            Color.grey + Color.black, // 10
        };

        [ContextMenu("DefaultColor")]
        public void DefaultColor()
        {
            TirColors = new Color[]
            {
            Color.white, // 0
            Color.grey + Color.green, // 1
            Color.grey + Color.yellow, // 2
            Color.grey + Color.cyan, // 3
            Color.grey + Color.blue + Color.cyan /2, // 4
            Color.grey + Color.blue, // 5
            Color.grey + Color.magenta, // 6
            Color.grey + Color.red + Color.grey / 3, // 7
            Color.grey + Color.red + Color.grey /2, // 8
            Color.grey + Color.red, // 9
            Color.grey + Color.black, // 10
            };
        }

        /// <summary>
        /// False only hides the border. True shows it and, for tir above 0, applies TirColors[tir],
        /// so tir 9 takes entry 9. A tir of 0 or below leaves the image's existing color, and a tir
        /// above 10 throws an index error.
        /// </summary>
        public void Border(bool state, int tir = 0)
        {
            // With no border image assigned, the method does nothing.
            if (_border)
            {
                _border.enabled = state;

                if (!state)
                {
                    return;
                }

                if (tir > 0)
                {
                    _border.color = TirColors[tir];
                }
            }
        }

        public override void Clear()
        {
            base.Clear();
            Border(false);
        }
    }
}
