/*
 * Base for toggle-style buttons. A click flips the state through the subclass's state setter, then
 * raises OnButtonClick, which a group uses to keep a single selection. Reset calls the base reset
 * and then the subclass Init.
 */
using System;
using GALMEZA.Portable.UI;
using GALMEZA.Portable.UI.Modules;
using UnityEngine;
using UnityEngine.UI;

public abstract class GameButton : SimpleUIModule
{
    public Button Button;
    public virtual event Action<GameButton> OnButtonClick;
    protected bool _state;
    public abstract bool state { set; }

    private void Awake()
    {
        if (Button)
        {
            Button.onClick.AddListener(OnClick);
        }
    }

    [ContextMenu("Click")]
    public void OnClick()
    {
        // Subclasses must update _state in their setter, because this flip reads it.
        state = !_state;
        if (OnButtonClick != null)
            OnButtonClick(this);
    }

    public override void Reset()
    {
        base.Reset();
        Init();
    }

    protected abstract void Init();
}
