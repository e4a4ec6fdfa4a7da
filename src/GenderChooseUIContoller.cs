/*
 * Shows the gender panel at start only when no choice is saved, and stores the choice in
 * PlayerPrefs under GENDER_KEY as an int, reading 0 when unset.
 */
using System;
using GALMEZA.Portable.Singletons;
using GALMEZA.Portable.UI;
using UnityEngine;


public class GenderChooseUIContoller : UIController
{
	public const string GENDER_KEY = "GENDER_KEY";

	public GameObject Panel;
	public static event Action<Gender> OnSetGender;
	public static int CurrentGender
	{
		get {
			if (!PlayerPrefs.HasKey(GENDER_KEY)) {
				return 0;
			}
			return PlayerPrefs.GetInt(GENDER_KEY, 0);
		}
		set {
			// The event fires before the value is saved, so a listener reading CurrentGender still
			// gets the old choice.
			if (OnSetGender!=null) {
				OnSetGender((Gender)value);
			}
			PlayerPrefs.SetInt(GENDER_KEY, value);
		}
	}

	// Use this for initialization
	public void Start()
	{
		SetActive(!PlayerPrefs.HasKey(GENDER_KEY));

	}

	public void SetGender(Gender gender)
	{
		Disable();
		CurrentGender = (int)gender;
	}

	public void SetGender(int gender)
	{
		Disable();
		CurrentGender = gender;
	}

	public override void SetActive(bool state)
	{
		Panel.SetActive(state);
	}

}
