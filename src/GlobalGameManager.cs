/*
 * Holds global game-mode flags and keeps IsNewGame in step with the save slot. While enabled, it
 * listens for save-id changes and sets IsNewGame to true when no save exists for the current
 * global save id.
 */
using GALMEZA.Game.DataBase;
using GALMEZA.Game.Interact;
using GALMEZA.Portable.Singletons;
using GALMEZA.Reusable;
using GALMEZA.Reusable.Scriptable;
using GALMEZA.Services.Analytics;
using UnityEngine;
using GALMEZA.Game.Person.Attack;
using GALMEZA.Game.SaveLoadModule;
using GALMEZA.Game.Tips;
using GALMEZA.Plugins.Splunk;
using UnityEngine.UI;

public class GlobalGameManager : SingletonMonoBehaviour<GlobalGameManager>
{
	public const bool INTERNAL_TEST = false;
	public const bool IS_PRODUCTION =  true;
	public static bool IsCreative = false;
	[SerializeField]
	public static bool IsNewGame;

	private void OnEnable()
	{
		SaveController.OnSaveIdChange += UpdateSaveId;
	}

	private void OnDisable()
	{
		SaveController.OnSaveIdChange -= UpdateSaveId;
	}

	/// <summary>
	/// Reads SaveController.GlobalSaveId rather than the id argument.
	/// </summary>
	private static void UpdateSaveId(int id)
	{
		IsNewGame = !SaveController.IsSaveExist(SaveController.GlobalSaveId);
	}
	
}
