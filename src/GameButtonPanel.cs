/*
 * A game button whose state shows or hides the linked Panel; Init only fetches the required
 * Button, and Clear hides the panel.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public class GameButtonPanel : GameButton
{
    public GameObject Panel;

    public override bool state
    {
        set
        {
            _state = value;
            Panel.SetActive(value);
        }
    }

    [ContextMenu("Init")]
    protected override void Init()
    {
        Button = GetComponent<Button>();
    }

    public override void Clear()
    {
        state = false;
    }
}
