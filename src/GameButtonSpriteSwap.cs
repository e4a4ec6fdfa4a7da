/*
 * A game button whose state swaps the target Image between ActiveSprite and InactiveSprite, and
 * disables the Image when the chosen sprite is null. Init turns off the Button's own transition
 * and takes the current sprite as the inactive one.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public class GameButtonSpriteSwap : GameButton
{
    public Image TargetGraphic;

    public Sprite ActiveSprite;
    public Sprite InactiveSprite;

    public override bool state
    {
        set
        {
            _state = value;
            if (TargetGraphic)
            {
                TargetGraphic.enabled = (value ? ActiveSprite : InactiveSprite) != null;
                TargetGraphic.sprite = value ? ActiveSprite : InactiveSprite;
            }
        }
    }

    [ContextMenu("Init")]
    protected override void Init()
    {
        Button = GetComponent<Button>();
        Button.transition = Selectable.Transition.None;
        // The Button's target graphic must be an Image, or the next line has no Image to read
        // from.
        TargetGraphic = Button.targetGraphic as Image;
        InactiveSprite = TargetGraphic.sprite;
    }

    public override void Clear()
    {
        state = false;
    }
}
