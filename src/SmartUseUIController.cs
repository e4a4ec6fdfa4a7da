/*
 * Builds and drives the option menu for SmartUseController. Initialize spawns one pooled
 * background button and one pooled text label per option, and wires each button to use its option
 * through ScreenUseController. For a stick position, SetActiveButton highlights and
 * ClickActiveButton clicks the button Closest picks. Clear returns everything to the pool.
 */
using System.Collections.Generic;
using GALMEZA.Portable.UI;
using GALMEZA.Portable.Singletons;
using GALMEZA.Portable.Pool;
using GALMEZA.Patterns;
using GALMEZA.Portable;
using UnityEngine;
using UnityEngine.UI;
using GALMEZA.Game.Interact;


public class SmartUseUIController : UIController
{
    [SerializeField]
    private Transform _backgroundsRoot;
    [SerializeField]
    private SimpleUISlot _backgroundPrefab;
    [SerializeField]
    private Transform _optionsRoot;
    [SerializeField]
    private Text _optionPrefab;

    List<SimpleUISlot> _spawnedButtons = new List<SimpleUISlot>();
    List<Text> _spawnedTexts = new List<Text>();

    public void SetActiveButton(Vector3 input)
    {
        if (_spawnedButtons.Count == 0)
        {
            return;
        }
        else
        {
            // The stick value is taken as a point local to _backgroundsRoot and moved into world
            // space before comparing it with the buttons.
            input = _backgroundsRoot.TransformPoint(input);
        }
        var closest = input.Closest(_spawnedButtons.ToArray());
        foreach (var item in _spawnedButtons)
        {
            if (closest != item)
            {
                // Deselecting all others leaves at most one button highlighted.
                item._button.OnDeselect(null);
            }
        }
        closest._button.OnSelect(null);
    }

    public void ClickActiveButton(Vector3 input)
    {
        if (_spawnedButtons.Count == 0)
        {
            return;
        }
        else
        {
            input = _backgroundsRoot.TransformPoint(input);
        }
        var closest = input.Closest(_spawnedButtons.ToArray());
        closest.Click();
    }

    public void Initialize(params InteractableBase[] options)
    {
        // Clearing first lets Initialize run again without stacking old buttons.
        Clear();
        foreach (var item in options)
        {
            var t = SmartPool.Instance.Spawn<SimpleUISlot>(_backgroundPrefab);
            t.transform.SetParent(_backgroundsRoot);
            // Resets scale after reparenting so pooled items keep their prefab size under the new
            // parent.
            t.transform.localScale = Vector3.one;
            // The option is passed as the callback's second argument and cast back before use.
            t.SetCallback((s, o) => { ScreenUseController.Instance.Use(o as InteractableBase); }, item);
            _spawnedButtons.Add(t);
            var text = SmartPool.Instance.Spawn<Text>(_optionPrefab);
            text.transform.SetParent(_optionsRoot);
            text.transform.localScale = Vector3.one;
            text.text = item.MenuName;
            _spawnedTexts.Add(text);
        }
    }

    [ContextMenu("Clear")]
    public void Clear()
    {
        foreach (var item in _spawnedButtons)
        {
            SmartPool.Instance.Despawn(item.gameObject);
        }

        // Emptied after despawning so later calls don't touch objects already returned.
        _spawnedButtons.Clear();

        foreach (var item in _spawnedTexts)
        {
            SmartPool.Instance.Despawn(item.gameObject);
        }

        _spawnedTexts.Clear();
    }
}
