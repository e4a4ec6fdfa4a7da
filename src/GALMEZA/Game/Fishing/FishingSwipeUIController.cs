/*
 * Drives a fill image as a progress bar; SetFill takes a 0–1 fraction and does nothing when no
 * image is assigned.
 */
using GALMEZA.Portable.UI;
using UnityEngine;
using UnityEngine.UI;

namespace GALMEZA.Game.Fishing
{
	public class FishingSwipeUIController : UIController
	{
		[SerializeField]
		private Image _fillProgress;

		public void SetFill(float percents)
		{
			if (_fillProgress)
				_fillProgress.fillAmount = percents;
		}
	}
}
