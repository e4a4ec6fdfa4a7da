/*
 * Drives the download and update screen. It sets a localized title and message, the progress
 * slider and the total-size label, and swaps the slider for the offline-play panel when needed.
 */
using GALMEZA.Localization;
using GALMEZA.Portable.UI;
using UnityEngine;
using UnityEngine.UI;

public class UpdateDataUIController : UIController {

	[SerializeField]
	private Text _titleText;
	[SerializeField]
	private Text _messageText;
	[SerializeField]
	private Slider _progresSlider;
    [SerializeField]
    private Text _sizeText;

    private const string sizeFormat = "[Total Size: {0}Mb]";

	[SerializeField]
	public GameObject playOfflinePanel;

	public override void SetActive(bool state) {
		base.SetActive(state);
	}

    public void SetSizeText(string mb)
    {
        // A null or empty size hides the label instead of showing an empty one.
        if (string.IsNullOrEmpty(mb))
        {
            _sizeText.enabled = false;
            return;
        }
        _sizeText.enabled = true;
       // The localized format is filled in afterwards; untranslated, "12.5" gives "[Total Size:
       // 12.5Mb]".
       _sizeText.text = string.Format(LocalizationManager.GetGameLane(sizeFormat), mb);
    
    }
	public void SetErrorMessage(string errorMessage) {
		SetActive(true);
		// Strips the download base URL and ".txt" so what remains can work as a localization key.
		if (!string.IsNullOrEmpty(AssetBundles.AssetBundleManager.BaseDownloadingURL)) {
			errorMessage = errorMessage.Replace(AssetBundles.AssetBundleManager.BaseDownloadingURL, string.Empty);
		}
		errorMessage = errorMessage.Replace(".txt", string.Empty);
		errorMessage = LocalizationManager.GetGameLane(errorMessage);
		SetMessage(errorMessage);
		// The localized prefix is prepended, so it appears above the error text.
		AddAtBeginMessage("Oops. Some Errors occures during download. \n");
	}

	public void UpdateProgress(float percents) {

		_progresSlider.value = percents;
	}

	public void SetTitle(string text) {
		_titleText.text = LocalizationManager.GetGameLane(text);
	}

	public void SetMessage(string text) {
		_messageText.text = LocalizationManager.GetGameLane(text);
	}

	public void AddAtBeginMessage(string text) {
		text = LocalizationManager.GetGameLane(text);
		_messageText.text = text + _messageText.text;
	}

	public void SetStateOffline(bool state) {
		playOfflinePanel.SetActive(state);
		_progresSlider.gameObject.SetActive(!state);
	}
}
