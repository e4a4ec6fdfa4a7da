/*
 * Shows and hides tutorial hint windows. ShowMessage picks the view registered for the message's
 * position type, starts its text, and shows either the highlight hole or a solid backdrop. It then
 * places the gesture pointer on the highlight and raises OnViewStateChanged. HideMessage turns off
 * every view and overlay, restores the time scale if the game was paused, and raises the event
 * again, which HelperUIBinder uses to put moved objects back.
 */
using System;
using System.Collections.Generic;
using GALMEZA.Game.HelperSystem.Data;
using GALMEZA.Portable.UI;
using UnityEngine;
using UnityEngine.UI;

namespace GALMEZA.Game.UI.Helper {
	public class HelperUIController : UIController {
		[SerializeField]
		private List<ViewContainer> _views;
		private HelperUIView _currentView;

		[SerializeField]
		private RectTransform _highlight_bg;
		[SerializeField]
		private GameObject _solid_bg;
		[SerializeField]
		private Canvas _canvas;
		[SerializeField]
		private Transform _parentForExternalUI;
		[SerializeField]
		private GameObject _gestureRoot;
		[SerializeField]
		private Gestures.GestureManager _gestureManager;

		/// <summary>
		/// Carries the current view's activeSelf and its object; it is not raised until some view
		/// has been shown.
		/// </summary>
		public static event Action<bool, GameObject> OnViewStateChanged;

		public Transform GestureRoot {
			get {
				return _gestureRoot.transform;
			}
		}

		public Transform ParentForExternalUI {
			get {
				return _parentForExternalUI;
			}
		}

		/// <summary>
		/// True while any registered view is active in the hierarchy.
		/// </summary>
		public bool IsShowing { get { return _views.Find(v => v.View.gameObject.activeInHierarchy) != null; } }
		public RectTransform HighlightBG { get { return _highlight_bg; } }

		public GameObject Panel;
        public GameObject PanelHand;
		/// <summary>
		/// Hiding runs HideMessage first, so time resumes and the event fires before the panels
		/// turn off.
		/// </summary>
		public override void SetActive(bool state) {
            if (!state)
                HideMessage();
			Panel.SetActive(state);
            PanelHand.SetActive(state);
		}

		public void ShowMessage(HelperMessageData data, bool activateOptionalBlock = true) {
			if (data == null) {
				return;
			}
			var t_viewContainer = _views.Find(v => v.PositionType == data.PositionID);
			if (t_viewContainer == null) {
				Debug.Log("<color=red>HELPER::can't find view!</color>");
				return;
			}

			_currentView = t_viewContainer.View;
			_currentView.gameObject.SetActive(true);
            _currentView.SetHelperBlock(activateOptionalBlock);
			_currentView.SetData(data);

			SetHighlight(data);
			SetGesture(data);
			RaiseOnViewStateChanged();

		}

		public void HideMessage() {
			foreach (var t_view in _views) {
				t_view.View.gameObject.SetActive(false);
			}
            // Resumes normal speed only when the game is fully paused; a slowed but positive time
            // scale is left alone.
            if (Time.timeScale <= 0f)
                TimeManager.SetTimeScale(1f);
            _highlight_bg.gameObject.SetActive(false);
			_solid_bg.SetActive(false);
			_gestureRoot.SetActive(false);

			RaiseOnViewStateChanged();
		}

		private void SetHighlight(HelperMessageData data) {
			_highlight_bg.gameObject.SetActive(data.IsHighlightActive);
			_solid_bg.SetActive(!data.IsHighlightActive);
            
            if (!data.IsHighlightActive) {
				return;
			}

			// Offsets are normalized anchors. A negative y counts from the top, so y = -0.2
			// becomes 0.8, while x is used as given.
			SetHighlightPosition(new Vector2(data.HighlightOffset.x, (data.HighlightOffset.y < 0) ? 1f + data.HighlightOffset.y : data.HighlightOffset.y));
			this._highlight_bg.localScale = data.HighlightScale;
		}

		private void SetGesture(HelperMessageData data) {
			// A highlighted step with no gesture of its own gets a tap pointer, and this changes
			// the data object itself.
			if (data.IsHighlightActive && !data.IsGestureActive) {
				data.Gesture = Gestures.GestureManager.GestureType.Tap;
			}

			this._gestureRoot.SetActive(data.IsHighlightActive);
			// The pointer starts at the highlight's local position before the message's gesture
			// offset is applied.
			this._gestureRoot.transform.localPosition = this._highlight_bg.localPosition;
			_gestureManager.StartGesture(data.Gesture);
			_gestureManager.transform.localScale = new Vector3(HelperSystem.Utils.HelperUtils.GetSide(_gestureRoot.transform.position), _gestureManager.transform.localScale.y, _gestureManager.transform.localScale.z);
			_gestureManager.transform.localPosition = Vector2.zero + data.GestureOffset;

		}

		/// <summary>
		/// Pins both anchors to one normalized point and zeroes the offset, so the pivot sits at
		/// that fraction of the parent. For example, (0.5, 0.5) puts it at the centre.
		/// </summary>
		public void SetHighlightPosition(Vector2 offset) {
			this._highlight_bg.anchorMax = offset;
			this._highlight_bg.anchorMin = offset;
			this._highlight_bg.anchoredPosition = Vector2.zero;
		}


		public void SetCanvasOrder(int order) {
			_canvas.sortingOrder = order;
		}


		private void RaiseOnViewStateChanged() {
			if (OnViewStateChanged != null && _currentView != null) {
				OnViewStateChanged(_currentView.gameObject.activeSelf, _currentView.gameObject);
			}
		}

		/// <summary>
		/// Editor tool that logs the highlight's anchored position as a fraction of the
		/// CanvasScaler reference resolution, plus its scale. For example, x = 540 on a 1080
		/// reference logs 0.5.
		/// </summary>
		[ContextMenu("get offset")]
		void GetHighLightOffsetInPercent() {
			CanvasScaler scaler = _canvas.GetComponent<CanvasScaler>();
			float result_x = _highlight_bg.anchoredPosition.x / scaler.referenceResolution.x;
			Vector2 res = new Vector2(_highlight_bg.anchoredPosition.x / scaler.referenceResolution.x, _highlight_bg.anchoredPosition.y / scaler.referenceResolution.y);
			Vector2 size = new Vector2(_highlight_bg.localScale.x, _highlight_bg.localScale.y);
			Debug.LogFormat("offset X:{0},Y:{1}\nscale:{2}", res.x, res.y, size);
		}
	}

	[Serializable]
	public sealed class ViewContainer {
		public HelperUIPositionType PositionType;
		public HelperUIView View;
	}
}
