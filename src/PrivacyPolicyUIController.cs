/*
 * Shows a privacy-policy panel until the player agrees and remembers the agreement in PlayerPrefs;
 * the close button is usable only while the read toggle is on.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Zenject;

public class PrivacyPolicyUIController : GALMEZA.Portable.UI.UIController
{
	public Toggle ReadToggle;
	public Button CloseButton;

	public const string PRIVACY_POLICY_KEY = "PRIVACY_POLICY";
	
	public bool Agreed
	{
		get
		{
			return PlayerPrefs.HasKey(PRIVACY_POLICY_KEY);
		}
		// Any assignment, even false, stores the key; only DeleteKey clears it.
		set
		{
			PlayerPrefs.SetString(PRIVACY_POLICY_KEY,"y");
		}
	}
	
	/// <summary>
	/// Appears in the component's Inspector context menu, for clearing agreement while testing.
	/// </summary>
	[ContextMenu("DeleteKey")]
	void DeleteKey()
	{
		PlayerPrefs.DeleteKey(PRIVACY_POLICY_KEY);
	}

	private void Start()
	{
		ReadToggle.onValueChanged.AddListener(ListenToggle);
		
		CloseButton.onClick.AddListener(ListenButton);

		SetActive(!Agreed);
		Initialize();
	}

	public override void Initialize()
	{
		base.Initialize();
		CloseButton.interactable = false;
		ReadToggle.isOn = false;
	}

	private void ListenButton()
	{
		SetActive(false);
		Agreed = true;
	}

	private void ListenToggle(bool state)
	{
		CloseButton.interactable = state;
	}
}
