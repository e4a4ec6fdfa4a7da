/*
 * Shows one banner sprite on its canvas and passes the displayed BannerInfo to a single close or
 * click callback. Show, OnClose and OnClick return this, so the calls can be chained.
 */
using System;
using UnityEngine;
using UnityEngine.UI;


namespace GALMEZA.CrossPromo.UI
{
	public class BannerView : MonoBehaviour
	{
		[SerializeField]
		private Image					_bannerImage;
		[SerializeField]
		private GameObject				_bannerCanvas;

		private BannerInfo				_banner;

		private Action<BannerInfo>		_closeCallback;
		private Action<BannerInfo>		_clickCallback;
		private void Awake()
		{
			// The view starts hidden, and only Show activates the canvas.
			SetActiveView(false);
		}

		//Display banner
		public BannerView Show(Sprite sprite, BannerInfo info)
		{
			SetActiveView(true);
			SetView(sprite, info);
			return this;
		}

		private void SetView(Sprite sprite, BannerInfo info)
		{
			_bannerImage.sprite = sprite;
			_banner = info;
		}

		//Close button callback
		public void Close()
		{
			// The canvas is hidden before the close callback runs, so the callback sees the view
			// already closed.
			SetActiveView(false);
			OnCloseRecieved();
		}

		//Click on banner callback
		public void Click()
		{
			OnClickRecieved();
		}

		//Event subscribing
		public BannerView OnClose(Action<BannerInfo> callback)
		{
			_closeCallback = callback;
			return this;
		}//Event subscribing
		public BannerView OnClick(Action<BannerInfo> callback)
		{
			_clickCallback = callback;
			return this;
		}

		private void OnCloseRecieved()
		{
			if(_closeCallback != null)
			{
				// Callbacks receive the last banner passed to Show, or null if Show never ran.
				_closeCallback(_banner);
			}
		}

		private void OnClickRecieved()
		{
			if(_clickCallback != null)
			{
				_clickCallback(_banner);
			}
		}

		private void SetActiveView(bool isActive)
		{
			_bannerCanvas.SetActive(isActive);
		}

		[ContextMenu("Disable")]
		private void Disable()
		{
			SetActiveView(false);
		}
	}
}
