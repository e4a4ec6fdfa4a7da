/*
 * Shows one hint message with a typewriter effect. SetData looks up the localized text and the
 * per-character delay, then restarts Typing. Typing reveals one more character per delay in
 * unscaled time, so it still runs while the game is paused, and raises OnCompletePrint once the
 * full text is shown.
 */
using GALMEZA.Game.HelperSystem;
using GALMEZA.Game.HelperSystem.Data;
using GALMEZA.Portable.Singletons;
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using GALMEZA.Localization;

namespace GALMEZA.Game.UI.Helper {
	public class HelperUIView : MonoBehaviour {
		[SerializeField]
		private GameObject _helperStateBlock;
		[SerializeField]
		private Text _messageLabel;

		private string _textToPrint;
		private float _printDelay;

		public event Action OnCompletePrint;

		public void SetData(HelperMessageData data) {
            UpdateBestFit();
			_textToPrint = LocalizationManager.GetValue(data.LocalizationKey);
			_printDelay = data.TypingSpeed;
			PrintText();
		}

		public void SetHelperBlock(bool isActive) {
            _helperStateBlock.SetActive(isActive);
            
        }

		private void PrintText() {
			// Stops any earlier typing so two messages never type into the label at once.
			StopAllCoroutines();
			StartCoroutine(Typing());
		}

		private IEnumerator Typing() {
			// Runs Length + 1 steps, so both the empty and the full text appear; "Hi" shows "",
			// "H", "Hi".
			for (int i = 0; i < _textToPrint.Length + 1; i++) {
				_messageLabel.text = _textToPrint.Substring(0, i);
				yield return new WaitForSecondsRealtime(_printDelay);
			}
			if (OnCompletePrint != null) {
				OnCompletePrint();
			}
		}

        public void UpdateBestFit() {
            // Best-fit text sizing is turned off while a hieroglyph language is active.
            _messageLabel.resizeTextForBestFit = !LocalizationManager.IsHieroglyphLanguageActive();
        }

        public void Btn_close() {
			AutoSingletonMonoBehaviour<HelperController>.Instance.UIController.HideMessage();
		}
	}
}
