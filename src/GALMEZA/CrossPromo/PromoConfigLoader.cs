/*
 * Fetches the banners config either from a JSON asset in Resources or by HTTP GET in a coroutine.
 * It stores the result in Config and reports the outcome through the one callback passed to Load.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.Networking;
using Newtonsoft.Json;
using GALMEZA.Portable;

namespace GALMEZA.CrossPromo
{
	public class PromoConfigLoader
	{
		private Action<bool> _loadCallback = null;
		private bool _useLocalConfig;
		private string _serverConfigUrl;
		private string _localConfigPath;

		public PromoConfigLoader(string configUrl, bool useLocalConfig, string localConfig)
		{
			_useLocalConfig = useLocalConfig;
			_serverConfigUrl = configUrl;
			_localConfigPath = localConfig;
		}

		public BannersConfig Config
		{
			get;
			private set;
		}

		public bool IsInitialized
		{
			get
			{
				return Config != null;
			}
		}

		public void Load(Action<bool> loadCallback = null)
		{
			// A later Load replaces the stored callback, so only the newest caller is notified.
			_loadCallback = loadCallback;
			if(_useLocalConfig)
			{
				Config = ResourcesExtensions.GetData<BannersConfig>(_localConfigPath);
				SendCallback(true);
			}
			else
			{
				StaticCoroutine.DoCoroutine(Load(_serverConfigUrl));
			}
		}

		private IEnumerator Load(string downloadURL)
		{
			UnityWebRequest www  = UnityWebRequest.Get(downloadURL);

			// The coroutine yields on the request operation until the download finishes.
			while(!www.isDone)
				yield return www.SendWebRequest();

			bool isSuccess = true;

			if(www.isNetworkError || www.isHttpError)
			{
				isSuccess = false;
				Debug.Log("Banners config not loaded" + www.error);
			}
			else 
			{
				Debug.Log("Banners config loaded!");
				Debug.Log(www.downloadHandler.text);
				try
				{
					// A JSON parse error is reported as failure, and Config keeps whatever it held
					// before.
					Config = JsonConvert.DeserializeObject<BannersConfig>(www.downloadHandler.text);
				}
				catch(Exception e)
				{
					Debug.Log("Can't get banners config: " + e.Message);
					isSuccess = false;
				}
			}

			// The request is released before the outcome is reported.
			www.Dispose();
			SendCallback(isSuccess);
		}
		//Send callback after loading promo
		private void SendCallback(bool value)
		{
			if(_loadCallback != null)
			{
				_loadCallback(value);
			}
		}
	}
}
