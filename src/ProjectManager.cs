/*
 * Runs startup as a coroutine, one stage at a time, polling once per frame. It shows the initial
 * UI, waits for ServerManager, then shows the privacy and bundle UI. Next it initializes _loader1
 * and waits for its connection, then initializes _loader2 and waits for its connection, its
 * manifest and a successful download. Finally it waits for privacy agreement before loading
 * MenuScene.
 */
using System.Collections;
using System.Collections.Generic;
using AssetBundles;
using GALMEZA.Portable.Singletons;
using GALMEZA.Portable.UI;
using GALMEZA.Reusable.SceneLoader;
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.SceneManagement;

public class ProjectManager : SingletonMonoBehaviour<ProjectManager>
{
	// Initial UI controller
	public UIController _controller1;

	public PrivacyPolicyUIController _privacyController;

	public BalanceLoader _loader1;
	public BundlesLoader _loader2;
	public BundleManagerUIController _UiController;
	
	public IEnumerator Start()
	{
		_privacyController.SetActive(false);
		_UiController.SetActive(false);
		_controller1.SetActive(true);
		
		// A stage whose flag never turns true leaves startup waiting forever.
		while (!ServerManager.IsInited)
		{
			yield return null;
		}

		_privacyController.SetActive(true);
		_UiController.SetActive(true);
		//Loader1 , Loader2
		{
			//Loader1 
			{
				_loader1.CallInitialize();

				while (!_loader1.Connected)
				{
					yield return null;
				}
			}

			//Loader2
			{
				_loader2.CallInitialize();

				while (!_loader2.Connected)
				{
					yield return null;
				}

				while (!_loader2.ManifestInited)
				{
					yield return null;
				}

				while (!AssetBundleManager.AssetBundleManifestObject)
				{
					yield return null;
				}

				while (!AssetBundleManager.IsDownloadedAndSucsessfull)
				{
					yield return null;
				}
			}
		}

		while (!_privacyController.Agreed)
		{
			yield return null;
		}
		
		// Load Menu Scene
		if (!SceneManager.GetSceneByName("GameScene").isLoaded)
		{
			StartCoroutine(SceneLoader.Loading("MenuScene", null));
		}
	}
}
