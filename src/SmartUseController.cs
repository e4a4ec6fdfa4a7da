/*
 * Turns a two-axis use stick from CnInputManager into interactions, polling it each frame. On
 * press: if the closest interactable is a state machine with active options, the
 * SmartUseUIController menu opens; otherwise that interactable is used at once through
 * ScreenUseController. While the stick is held, the option nearest the stick is highlighted. On
 * release, the option nearest the last held direction is clicked and the menu cleared. OnUseInput
 * reports each press and release.
 */
using GALMEZA.Game.Interact;
using GALMEZA.Patterns;
using CnControls;
using GALMEZA.Portable;
using GALMEZA.Portable.Singletons;
using UnityEngine;

public class SmartUseController : SingletonMonoBehaviour<SmartUseController>
{
    const string UseXAxis = "Use X Axis";
    const string UseYAxis = "Use Y Axis";
    [SerializeField]
    private SmartUseUIController _uiController;

	[SerializeField]
	private float minimumDelta = 0.15f;
	/// <summary>
	/// _position is this frame's stick value, _lastPosition the last nonzero one, _pressPosition
	/// the first nonzero one of the current press.
	/// </summary>
	Vector3 _position;
	Vector3 _lastPosition;
    Vector3 _pressPosition;
	public bool _isActive;

    public static event System.Action<bool> OnUseInput;

    void Reset()
    {
        if (!_uiController)
        {
            _uiController = FindObjectOfType<SmartUseUIController>();
        }
    }

	public void Start()
	{
        _uiController.SetActive(IsActive);
	}

	private void CheckIsActive()
	{
        _position.x = CnInputManager.GetAxis(UseXAxis);
        _position.y = CnInputManager.GetAxis(UseYAxis);
        if (_position != Vector3.zero)
        {
            if (_pressPosition == Vector3.zero)
            {
                _pressPosition = _position;
            }
            // Updated only while the stick is off center, so on the release frame it still holds
            // the direction the player let go from.
            _lastPosition = _position;
        }
        IsActive = (_position != Vector3.zero);
	}

    public bool IsActive
    {
        get
        {
            return _isActive;
        }
        set
        {
            // Only real changes run ProcessStateChange and then OnUseInput, in that order.
            if (_isActive != value)
            {
                _isActive = value;
                ProcessStateChange(value);
                if (OnUseInput != null)
                {
                    OnUseInput(_isActive);
                }
            }
        }
    }

    private void Update()
    {
        CheckIsActive();
        if (IsActive)
        {
            var t = _pressPosition - _lastPosition;
            var delta = t.magnitude;
            _uiController.SetActiveButton(_position);
        }
        else
        {
            // Runs every idle frame, keeping the menu hidden and empty.
            _uiController.SetActive(false);
            _uiController.Clear();
        }
    }

    private void ProcessStateChange(bool value)
    {
        // enable
        if (value)
        {
            if (InteractionTrigger.Instance.Closest is InteractableStateMachine)
            {
                var ism = (InteractableStateMachine)InteractionTrigger.Instance.Closest;
                var allActive = ism.GetAllActive();
                Debug.Log("ProcessStateChange "+allActive.Length);
				// A state machine with no active options is used directly, like any other
				// interactable.
				if (allActive.Length > 0)
                {
                    _uiController.SetActive(true);
                    _uiController.Initialize(allActive);
                }
                else
                {
                    ScreenUseController.Instance.Use(InteractionTrigger.Instance.Closest);
                }
            }
            else
            {
                ScreenUseController.Instance.Use(InteractionTrigger.Instance.Closest);
            }
        }
        // or Disable
        else 
        {
            // With no spawned buttons this click does nothing, since SmartUseUIController returns
            // early on an empty list.
            _uiController.ClickActiveButton(_lastPosition);
            _uiController.SetActive(false);
            _uiController.Clear();
            _pressPosition = Vector3.zero;
        }
    }
}
