/*
 * Keeps a set of GameButtons as a radio group: each member's click calls SetActiveToggle, which
 * turns the clicked button on and every other button off. Buttons come from children on Awake when
 * InitOnAwake is set, from a list passed to Init, or one at a time through Add. Clear unsubscribes
 * the buttons, turns them all off and empties the list.
 */
using GALMEZA.Portable.UI;
using GALMEZA.Portable.UI.Modules;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GameButtonGroup : SimpleUIModule
{
    [SerializeField] private bool InitOnAwake = true;
    [SerializeField] private GameButton _defaultButton;

    private List<GameButton> _gameButtons = new List<GameButton>();

    private void Awake()
    {
        if (InitOnAwake)
        {
            Init();
        }

        // This runs even when InitOnAwake is false, and then it changes nothing because no buttons
        // are registered; a null default turns every registered button off.
        SetActiveToggle(_defaultButton);
    }

    public void Init(IEnumerable<GameButton> gameButtons = null)
    {
        // Calling Init again replaces the list rather than adding to it.
        _gameButtons = new List<GameButton>();
        if (gameButtons == null)
        {
            _gameButtons.AddRange(gameObject.GetComponentsInChildren<GameButton>());
        }
        else
        {
            _gameButtons.AddRange(gameButtons);
        }

        for (int i = 0; i < _gameButtons.Count; i++)
        {
            _gameButtons[i].OnButtonClick += SetActiveToggle;
        }
    }

    public void Add(GameButton gameButton)
    {
        _gameButtons.Add(gameButton);
        gameButton.OnButtonClick += SetActiveToggle;
    }

    public override void Clear()
    {
        if (_gameButtons == null)
            return;
        for (int i = 0; i < _gameButtons.Count; i++)
        {
            _gameButtons[i].OnButtonClick -= SetActiveToggle;
            _gameButtons[i].state = false;
        }

        _gameButtons.Clear();
    }

    public void SetActiveToggle(GameButton gameButton)
    {
        for (int i = 0; i < _gameButtons.Count; i++)
        {
            // GameButton.OnClick flips the state before raising the event, so here the clicked
            // button is set true again; clicking an active button leaves it active.
            _gameButtons[i].state = gameButton == _gameButtons[i];
        }
    }

    public void SetActiveToggle(System.Func<GameButton, bool> predicate)
    {
        for (int i = 0; i < _gameButtons.Count; i++)
        {
            // Unlike the other overload, this can leave several buttons active, or none.
            _gameButtons[i].state = predicate(_gameButtons[i]);
        }
    }
}
