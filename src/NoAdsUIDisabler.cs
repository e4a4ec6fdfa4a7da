using UnityEngine;

using Common = GALMEZA.Plugins.Advertise.Common;

/// <summary>
/// Компонент включает GameObject с этим компонентом при
/// AdvertisementManager.IsAdsDisabled == false
/// И выключает при == true.
/// </summary>
public class NoAdsUIDisabler : MonoBehaviour
{
	private void OnEnable()
	{
		SetActive(Common.AdvertisementManager.IsAdsDisabled);
		Common.AdvertisementManager.OnAdsDisableChange += SetActive;
	}

	private void OnDisable()
	{
		Common.AdvertisementManager.OnAdsDisableChange -= SetActive;
	}

	private void SetActive(bool state)
	{
		gameObject.SetActive(!state);
	}
}
