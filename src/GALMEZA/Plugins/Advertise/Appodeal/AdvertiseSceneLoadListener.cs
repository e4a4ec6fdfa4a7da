/*
 * Requests a rewarded video whenever a scene whose name is in _adsLevels finishes loading,
 * subscribing to sceneLoaded only while the component is enabled.
 */
using System.Linq;

using GALMEZA.Plugins.Advertise.Common;

using UnityEngine;
using UnityEngine.SceneManagement;

namespace GALMEZA.Plugins.Advertise.Appodeal
{
	public class AdvertiseSceneLoadListener : MonoBehaviour
	{
		/// <summary>
		/// With only NONE listed, just a scene of that exact name triggers a request.
		/// </summary>
		string[] _adsLevels = new string[] { "NONE" };


		void OnEnable()
		{
			SceneManager.sceneLoaded += SceneLoaded;
		}

		void OnDisable()
		{
			SceneManager.sceneLoaded -= SceneLoaded;
		}

		void SceneLoaded(Scene scene, LoadSceneMode mode)
		{
			if (_adsLevels.Contains(scene.name))
			{
				Debug.Log("[AppodealAdvertiseManager] -> Show Ads On Scene Load");
				AdvertisementManager.Instance.RequestAdvertise(AdvertiseTypes.REWARDED_VIDEO);
			}
		}
	}
}
