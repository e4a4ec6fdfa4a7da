/*
 * Shows AssetBundleManager download state through an UpdateDataUIController. OnEnable subscribes
 * to the manager's static progress, done and error events, and OnDisable unsubscribes, so the
 * handlers only run while this object is active. A failed download shows a retry button and starts
 * a coroutine that calls Retry after three seconds. Retry, whether called by that coroutine or by
 * the button, hides the button, asks the manager to retry errors and stops any pending wait.
 */
using System.Collections;
using System.Collections.Generic;
using AssetBundles;
using UnityEngine;
using UnityEngine.UI;
using GALMEZA.Portable.UI;

public class BundleManagerUIController : UIController
{
    public UpdateDataUIController UiController;
    public Button retryButton;

    private void OnEnable()
    {
        ListenAssetBundleManager(true);
        retryButton.gameObject.SetActive(false);
    }

    private void OnDisable()
    {
        ListenAssetBundleManager(false);
    }

    private void ListenAssetBundleManager(bool state)
    {
        if (state)
        {
            AssetBundleManager.OnDownloadProgress += OnBundlesProgress;
            AssetBundleManager.OnDownloadsDone += OnBundlesDownloaded;
            AssetBundleManager.OnDownloadError += OnError;
        }
        else
        {
            AssetBundleManager.OnDownloadProgress -= OnBundlesProgress;
            AssetBundleManager.OnDownloadsDone -= OnBundlesDownloaded;
            AssetBundleManager.OnDownloadError -= OnError;
        }
    }

    private void OnBundlesProgress(float progress)
    {
        if (!UiController)
        {
            return;
        }

        UiController.UpdateProgress(progress);
        UiController.SetTitle("Loading Additive Data. ");
        UiController.SetMessage("Download In Progress. Please wait... ");
        // The panel stays visible until progress reaches 1.
        UiController.SetActive(progress < 1);
    }

    private void OnBundlesDownloaded(bool isSucsess)
    {
        UiController.SetActive(!isSucsess);
        if (!isSucsess)
        {
            retryButton.gameObject.SetActive(true);
            // Stopping the previous wait first means only one automatic retry is pending when
            // several failures arrive in a row.
            if (_retryWait != null)
            {
                StopCoroutine(_retryWait);
                _retryWait = null;
            }

            _retryWait = RetryWait(3f);
            StartCoroutine(_retryWait);
        }
    }

    private IEnumerator _retryWait;

    private IEnumerator RetryWait(float seconds)
    {
        UiController.SetTitle("Data is not downloaded!");
        UiController.SetErrorMessage(
            "Automatic retry will be started in 3 sec. Check your connection and Click on the retry button if it didnt happen.");
        yield return new WaitForSeconds(seconds);
        Retry();
    }

    private void OnError(string errorMessage)
    {
        retryButton.gameObject.SetActive(true);
        UiController.SetErrorMessage(errorMessage);
        UiController.SetActive(true);
    }

    public void Retry()
    {
        retryButton.gameObject.SetActive(false);
        AssetBundleManager.RetryErrors();
        // Clearing _retryWait lets the next failure start a fresh wait.
        if (_retryWait != null)
        {
            StopCoroutine(_retryWait);
            _retryWait = null;
        }
    }

    [ContextMenu("Debug AssetBundleManager")]
    public void DebugAssetBundleManager()
    {
        AssetBundleManager.DebugLoadedBundles();
    }
}
