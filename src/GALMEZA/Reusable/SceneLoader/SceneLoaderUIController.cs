/*
 * Subscribes to SceneLoader's static loading events while the component is enabled and drops them
 * when it is disabled, so a disabled or destroyed loading screen is no longer called by later
 * loads.
 */
using GALMEZA.Portable.Singletons;
using UnityEngine;
using UnityEngine.UI;

namespace GALMEZA.Reusable.SceneLoader
{
    /// <summary>
    /// The loading screen: shows its panel while SceneLoader reports busy and its slider follows
    /// SceneLoader's progress.
    /// </summary>
    public class SceneLoaderUIController : SingletonMonoBehaviour<SceneLoaderUIController>
    {
        [SerializeField]
        private GameObject _panel;
        [SerializeField]
        private Slider _progressSlider;

        private void OnEnable()
        {
            SceneLoader.OnLoadingStatus += SetLoading;
            SceneLoader.OnLoadingProgress += SetProgress;
        }

        private void OnDisable()
        {
            SceneLoader.OnLoadingStatus -= SetLoading;
            SceneLoader.OnLoadingProgress -= SetProgress;
        }

        private void SetLoading(bool isLoading)
        {
            _panel.SetActive(isLoading);
        }

        /// <summary>
        /// The progress value goes straight to the slider, so it must lie within the slider's own
        /// min–max range.
        /// </summary>
        private void SetProgress(float progress)
        {
            _progressSlider.value = progress;
        }
    }
}
