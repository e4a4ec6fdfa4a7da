/*
 * A game button whose state recolours the Button's target graphic, using TintColor when on and
 * Color when off; Init turns off the Button's own transition so it does not override these
 * colours.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public class GameButtonTint : GameButton
{
    [SerializeField] public Color Color;
    [SerializeField] public Color TintColor = Color.white;

    public override bool state
    {
        set
        {
            _state = value;
            Button.targetGraphic.color = value ? TintColor : Color;
        }
    }

    [ContextMenu("Init")]
    protected override void Init()
    {
        Button = GetComponent<Button>();
        Button.transition = Selectable.Transition.None;
    }
}
