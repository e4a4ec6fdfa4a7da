/*
 * Creates the UI widgets that the scene builders use. Each call makes a new named object with a
 * RectTransform under the given parent through Objects.Make, then adds the Unity UI component.
 * Button, Toggle, Input and Dropdown make their text as a child through Label, so a widget's
 * caption always sits one level below it.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Host
{
    // The UI widgets a scene holds: each on its own object under a parent, as laid out in the editor.
    public static class Widgets
    {
        /// <summary>
        /// With a null parent, the panel is made with no parent given to Objects.Make, as for the
        /// scenes' canvases.
        /// </summary>
        public static Transform Panel(string name, Component parent = null)
        {
            return Objects.Make(name, parent, typeof(RectTransform)).transform;
        }

        public static Text Label(string name, Component parent, string text = "")
        {
            Text label = Objects.Make(name, parent, typeof(RectTransform)).AddComponent<Text>();
            label.text = text;
            return label;
        }

        public static Button Button(string name, Component parent, string caption, UnityAction onClick = null)
        {
            Button button = Objects.Make(name, parent, typeof(RectTransform)).AddComponent<Button>();
            // The Image becomes the button's target graphic, the graphic its transitions act on.
            button.targetGraphic = button.gameObject.AddComponent<Image>();
            Label("Text", button, caption);
            // With a null onClick, the button is made with no listener.
            if (onClick != null)
                button.onClick.AddListener(onClick);
            return button;
        }

        public static Toggle Toggle(string name, Component parent, string caption)
        {
            Toggle toggle = Objects.Make(name, parent, typeof(RectTransform)).AddComponent<Toggle>();
            Label("Label", toggle, caption);
            return toggle;
        }

        public static Slider Slider(string name, Component parent, float min = 0f, float max = 1f)
        {
            Slider slider = Objects.Make(name, parent, typeof(RectTransform)).AddComponent<Slider>();
            slider.minValue = min;
            slider.maxValue = max;
            return slider;
        }

        public static InputField Input(string name, Component parent)
        {
            InputField field = Objects.Make(name, parent, typeof(RectTransform)).AddComponent<InputField>();
            // The field's text component is a child label, so typed text shows there.
            field.textComponent = Label("Text", field);
            return field;
        }

        public static Dropdown Dropdown(string name, Component parent, params string[] options)
        {
            Dropdown dropdown = Objects.Make(name, parent, typeof(RectTransform)).AddComponent<Dropdown>();
            dropdown.captionText = Label("Label", dropdown);
            // The caption image is a Flag child object.
            dropdown.captionImage = Objects.Make("Flag", dropdown, typeof(RectTransform)).AddComponent<Image>();
            foreach (string option in options)
                dropdown.options.Add(new Dropdown.OptionData(option));
            // RefreshShownValue updates the caption to match the options just added.
            dropdown.RefreshShownValue();
            return dropdown;
        }
    }
}
