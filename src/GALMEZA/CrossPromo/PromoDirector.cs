/*
 * Coordinates cross-promo banners: it loads the config and hands it to the banner loader and the
 * display. It shows a random banner in a view and sends show and click statistics, which read the
 * loaded config. LoadPromo starts the chain. Each Subscribe method keeps a single callback and
 * replaces any earlier one.
 */
using System;
using UnityEngine;
using GALMEZA.CrossPromo.Statistic;
using GALMEZA.CrossPromo.UI;

namespace GALMEZA.CrossPromo
{
	/// <summary>
	/// A plain address and port pair for a server endpoint.
	/// </summary>
	public class JsonCollection
	{
		public string IPAdress;
		public int Port;
		public JsonCollection(string ip, int port)
		{
			IPAdress = ip;
			Port = port;
		}
	}
	//Main class for manupulatin with promo banners
	public class PromoDirector
	{
#region Publick
		public PromoDirector(bool useLocalConfig, string configURL, string localConfigPath, JsonCollection statsServer,  JsonCollection bannersServer)
		{
			_configLoader = new PromoConfigLoader(configURL, useLocalConfig, localConfigPath);
			_bannerLoader = new BannerLoader(WebLoadingConstants.GetServerIP(bannersServer.IPAdress, bannersServer.Port.ToString()));
			_display = new BannerDisplay(_bannerLoader);
            // The statistics socket parses the address directly, so it must be a numeric IP
            // literal, not a host name.
            _statistics = new PromoStatistic(statsServer.IPAdress, statsServer.Port);
        }

		public bool IsConfigLoaded
		{
			get {
				return _configLoader != null && _configLoader.IsInitialized;
			}
		}

		public bool BannersLoaded
		{
			get
			{
				return _bannerLoader != null && _bannerLoader.IsLoadComplete;
			}
		}
		//Load game banners
		public void LoadPromo()
		{
			_configLoader.Load(LoadConfigHandler);
		}
		//Show promo banner
		public void ShowBanner(BannerView view)
		{
			_display.SetView(view);
			// The show hook is assigned before ShowRandom, so the statistic for this display is
			// sent.
			_display.OnBannerShowed = SendStatisticsShow;
			bool isBannerShowed = _display.ShowRandom(ViewClickHandler, ViewCloseHandler);
			if(_showCallback != null)
			{
				_showCallback(isBannerShowed);
			}
			// Obsolete cache cleanup runs after every show attempt, whether or not a banner
			// appeared.
			_bannerLoader.CleanObsloleteChache();
		}

		private void SendStatisticsShow(BannerInfo banner)
		{
			var config = _configLoader.Config;
			_statistics.SendShow(config.Version, config.Application_ID, banner.Banner_ID);
		}

		private void ViewClickHandler(BannerInfo banner)
		{
			// Opens the banner link, then records the click.
			Application.OpenURL(banner.Banner_Link);
			SendStatisticsClick(banner);
		}

		private void ViewCloseHandler(BannerInfo banner)
		{
			if(_closeCallback != null)
			{
				_closeCallback();
			}
		}

		private void SendStatisticsClick(BannerInfo banner)
		{
			var config = _configLoader.Config;
			_statistics.SendClick(config.Version, config.Application_ID, banner.Banner_ID);
		}

		public void SubscribeOnLoad(Action<bool> loadCallback)
		{
			_loadConfigCallback = loadCallback;
		}

		public void SubscribeOnClose(Action closeCallback)
		{
			_closeCallback = closeCallback;
		}

		public void SubscribeOnShow(Action<bool> showCallback)
		{
			_showCallback = showCallback;
		}
#endregion  //publick


#region  Privat
		private void LoadConfigHandler(bool isSuccess)
		{
			// The subscriber hears the result before banners start loading; on failure nothing
			// else happens.
			if(_loadConfigCallback != null)
			{
				_loadConfigCallback(isSuccess);
			}
			if(isSuccess)
			{
				_bannerLoader.Config = _configLoader.Config;
				_display.Config = _configLoader.Config;
				_bannerLoader.Load();
			}
		}



		private PromoConfigLoader _configLoader;
		private BannerLoader _bannerLoader;
		private PromoStatistic _statistics;
		private BannerDisplay _display;

		private Action<bool> _loadConfigCallback;
		private Action<bool> _showCallback;
		private Action _closeCallback;

#endregion //Privat
	}
}
