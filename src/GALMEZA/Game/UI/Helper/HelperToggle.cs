/*
 * Mirrors the helper controller's enabled flag on a UI toggle. The toggle reads the flag each time
 * it is enabled, and clicks write the toggle's state back.
 */
using GALMEZA.Game.HelperSystem;
using GALMEZA.Portable.Singletons;
using GALMEZA.Services;
using UnityEngine;
using UnityEngine.UI;

namespace GALMEZA.Game.UI.Helper
{
    public class HelperToggle : MonoBehaviour
    {
        [SerializeField] private Toggle _toggle;
        [SerializeField] private GameToggleSpriteSwap _toggleSwap;


        private void OnEnable()
        {
            _toggle.isOn = AutoSingletonMonoBehaviour<HelperController>.Instance.IsHelperEnabled;
        }

        public void OnToggleClick()
        {
            AutoSingletonMonoBehaviour<HelperController>.Instance.SetHelperState(_toggle.isOn);
        }
    }
}
