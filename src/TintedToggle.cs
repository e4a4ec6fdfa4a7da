/*
 * Colors a toggle's label by its state: Color when on, TintColor when off. It applies the color on
 * inspector changes and, once started, on every value change.
 */
using UnityEngine;
using UnityEngine.UI;

[ExecuteInEditMode]
[RequireComponent(typeof(Toggle))]
public class TintedToggle : MonoBehaviour
{
    [SerializeField]
    Toggle ToggleButton;
    [SerializeField]
    Graphic Label;

    [SerializeField]
    Color Color;
    [SerializeField]
    Color TintColor = Color.white;

    /// <summary>
    /// Re-colors the label whenever fields change in the inspector, so it previews the current
    /// state.
    /// </summary>
    private void OnValidate()
    {
        Setup();
    }

    private void Reset()
    {
        Label = GetComponentInChildren<Text>();
        ToggleButton = GetComponent<Toggle>();
        Label.color = ToggleButton.isOn ? Color : TintColor;
    }

    private void Setup()
    {
        Label.color = ToggleButton.isOn ? Color : TintColor;
    }

    private void Start()
    {
        ToggleButton.onValueChanged.AddListener((b) =>
        {
            Label.color = b ? Color : TintColor;
        });
    }
}
