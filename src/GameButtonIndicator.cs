/*
 * Shows or hides a badge on a button. A non-empty string turns the background on, sets the text
 * and raises the static OnSetActive with this indicator's Name. Null or an empty string hides the
 * badge without raising the event. Enable shows "!" and Disable clears it.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameButtonIndicator : MonoBehaviour
{
    [SerializeField] private GameObject IndicatorBackground;

    [SerializeField] private Text IndicatorField;

    public IndicatorNames Name;

    public enum IndicatorNames
    {
        PlayerUI_Inventory,
        PlayerUI_Craft,
        PlayerUI_Shop,
        PlayerMenu
    }

    public static event System.Action<IndicatorNames> OnSetActive;

    public void Indicate(string str = null)
    {
        IndicatorBackground.SetActive(!string.IsNullOrEmpty(str));
        IndicatorField.text = str;
        if (!string.IsNullOrEmpty(str) && OnSetActive != null)
            OnSetActive(Name);
    }

    [ContextMenu("Enable")]
    public void Enable()
    {
        Indicate("!");
    }

    [ContextMenu("Disable")]
    public void Disable()
    {
        Indicate(null);
    }
}
