/*
 * Pull panel of the fishing UI. FishingSystem enables its button only during the pull window,
 * pressing it ends fishing as a catch, and each activation moves the rotating image to a random
 * position within the limits.
 */
using System.Collections;
using GALMEZA.Portable.UI;
using UnityEngine;
using UnityEngine.UI;

namespace GALMEZA.Game.Fishing
{
    public class FishingPullUIController : UIController
    {
        [SerializeField] private Button _pullButton;

        [SerializeField] private RectTransform rotateImage;
        [SerializeField] private GameObject tip;
        /// <summary>
        /// Holds two ranges: x..y for the anchored X position and z..w for the Y position.
        /// </summary>
        [SerializeField] private Vector4 randomLimitsVector2;
        private IEnumerator _retip;

        public override void OnActivate(bool state)
        {
            if (!state)
                return;
            Randomize();
        }

        /// <summary>
        /// Hides the tip before EndFishing(true), which adds the fish and switches back to the game
        /// canvas.
        /// </summary>
        public void Pull()
        {
            SetTip(false);
            FishingSystem.Instance.EndFishing(true);
        }

        public void SetInteractable(bool state)
        {
            _pullButton.interactable = state;
        }

        /// <summary>
        /// Shows or hides the tip, then restarts a one-second coroutine that calls SetTip(true).
        /// That call schedules another restart, so the tip reappears a second after Pull hides it.
        /// </summary>
        public void SetTip(bool state)
        {
            tip.SetActive(state);
            if (_retip!=null)
                StopCoroutine(_retip);

            _retip = Retip();
            StartCoroutine(_retip);
        }

        IEnumerator Retip()
        {
            yield return new WaitForSeconds(1f);
            SetTip(true);
        }
        
        private void Randomize()
        {
            rotateImage.anchoredPosition = new Vector3(Random.Range(randomLimitsVector2.x, randomLimitsVector2.y),
                Random.Range(randomLimitsVector2.z, randomLimitsVector2.w), 0);
            rotateImage.localPosition = Vector3.zero;
        }
    }
}
