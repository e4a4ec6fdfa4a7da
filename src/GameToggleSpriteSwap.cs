/*
 * Mirrors a Unity Toggle's value onto an Image's sprite and raises OnButtonClick on every value
 * change. Init runs from Unity's editor Reset or from the context menu. It caches the Toggle and
 * an Image on the same object, turns off both toggle and selectable transitions, and stores the
 * current sprite as the inactive one.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Toggle))]
public class GameToggleSpriteSwap : MonoBehaviour
{
    public Toggle Toggle;
    public Image TargetGraphic;

    public Sprite ActiveSprite;
    public Sprite InactiveSprite;

    public event Action<GameToggleSpriteSwap> OnButtonClick;

    private void Awake()
    {
        if (Toggle)
        {
            Toggle.onValueChanged.AddListener(OnClick);
        }
    }

    private void OnClick(bool state)
    {
        // Only changes that come through onValueChanged update the sprite, so the sprite is not
        // synced to the toggle's starting value.
        TargetGraphic.sprite = state ? ActiveSprite : InactiveSprite;
        if (OnButtonClick != null)
            OnButtonClick(this);
    }

    private void Reset()
    {
        Init();
    }

    [ContextMenu("Init")]
    private void Init()
    {
        Toggle = GetComponent<Toggle>();
        Toggle.toggleTransition = Toggle.ToggleTransition.None;
        Toggle.transition = Selectable.Transition.None;
        TargetGraphic = GetComponent<Image>();
        InactiveSprite = TargetGraphic.sprite;
    }
}
