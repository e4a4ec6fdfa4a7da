/*
 * A write-only IsOn that sets the sibling Toggle and immediately refreshes its ToggleSpriteSwap
 * image. Both components are looked up on the first set and cached.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Toggle))]
[RequireComponent(typeof(ToggleSpriteSwap))]
public class ToggleSettingsView : MonoBehaviour
{
    Toggle toggleComponent;
    ToggleSpriteSwap toggleSpriteSwap;

    public bool IsOn {
        set {
            if (!toggleComponent)
            {
                toggleComponent = GetComponent<Toggle>();
            }

            if (!toggleSpriteSwap)
            {
                toggleSpriteSwap = GetComponent<ToggleSpriteSwap>();
            }
            
            toggleComponent.isOn = value;
            // The sprite is refreshed explicitly right after isOn is set.
            toggleSpriteSwap.SetSprite(toggleComponent);
        }
    }
}
