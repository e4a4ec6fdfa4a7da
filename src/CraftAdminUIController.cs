/*
 * UI handler that sets CraftManager's test mode from the state of the Toggle passed in, not from
 * the togle field.
 */
using GALMEZA.Game.Craft;
using UnityEngine;
using UnityEngine.UI;

public class CraftAdminUIController : MonoBehaviour
{
    public Toggle togle;
    public void Press(Toggle togle)
    {
        CraftManager.TestMode = togle.isOn;
    }
}
