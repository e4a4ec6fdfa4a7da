/*
 * Adds animated centering to ScrollRect. CenterAt on a child rect computes the content offset that
 * puts the child at the viewport centre. The position overload clamps that offset and starts a
 * coroutine that eases the content there, then invokes OnCompleteMoving with the target. A new
 * CenterAt call or a user drag stops the running move.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Events = UnityEngine.Events;

namespace GALMEZA.Game.UI.Misc {

    public class ScrollRectExtended : ScrollRect {
        /// <summary>
        /// Compared with the squared distance per axis, so an axis counts as arrived within about
        /// 0.32 units.
        /// </summary>
        private const float COMPLETE_DELTA = 0.1f;

        [SerializeField]
        public ScrollRectExtendedEvent OnCompleteMoving;

        private RectTransform _targetTransform;
        private IEnumerator _moveCoroutine;

        public void CenterAt(Vector2 pos, float speed = 1f, bool immidiate = false) {
            // Jumps straight to pos with no clamping or animation.
            if (_moveCoroutine != null) {
                StopCoroutine(_moveCoroutine);
            }
            if (immidiate) {
                SetContentAnchoredPosition(pos);
                return;
            }
            var newPos = pos;
            if (!this.horizontal)
                newPos.x = content.anchoredPosition.x;
            if (!this.vertical)
                newPos.y = content.anchoredPosition.y;

            // Clamps content to [-size, 0] per axis; for example, width 2000 limits x to between
            // -2000 and 0.
            newPos.x = Mathf.Clamp(newPos.x, -content.sizeDelta.x, 0f);
            newPos.y = Mathf.Clamp(newPos.y, -content.sizeDelta.y, 0f);
            _moveCoroutine = MoveCoroutine(newPos, speed);
            StartCoroutine(_moveCoroutine);
        }

        public void CenterAt(RectTransform rect, float speed = 1f, bool immidiate = false) {
            if (!rect.IsChildOf(content))
                return;
            _targetTransform = rect;
            // Example: an 800-wide viewport and a child at x = 1000 give 400 - 1000 = -600.
            var halfSize = new Vector2(viewport.rect.size.x / 2, viewport.rect.size.y / 2);
            var pos = halfSize - rect.anchoredPosition;
            CenterAt(pos, speed, immidiate);
        }

        public override void OnBeginDrag(UnityEngine.EventSystems.PointerEventData eventData) {
            base.OnBeginDrag(eventData);
            if (_moveCoroutine != null) {
                StopCoroutine(_moveCoroutine);
                _targetTransform = null;
            }
        }

        private IEnumerator MoveCoroutine(Vector2 pos, float speed) {
            while (!IsCompleteMoving(pos)) {
                // Each frame covers fixedDeltaTime × speed of the remaining distance, for example
                // 2% at 0.02 and speed 1, so the motion slows as it closes in. The realtime wait
                // keeps it moving while time is paused.
                content.anchoredPosition = Vector2.Lerp(content.anchoredPosition, pos, Time.fixedDeltaTime * speed);
                yield return new WaitForSecondsRealtime(0f);
            }
            // The target rect is null when the position overload was called directly.
            OnCompleteMoving.Invoke(pos, _targetTransform);
            _targetTransform = null;

        }

        /// <summary>
        /// Axes that cannot scroll always count as arrived.
        /// </summary>
        private bool IsCompleteMoving(Vector2 _targetPos) {
            bool res = true;
            if (this.horizontal) {
                var delta = (content.anchoredPosition.x - _targetPos.x) * (content.anchoredPosition.x - _targetPos.x);
                res &= delta <= COMPLETE_DELTA;
            }
            if (this.vertical) {
                var delta = (content.anchoredPosition.y - _targetPos.y) * (content.anchoredPosition.y - _targetPos.y);
                res &= delta <= COMPLETE_DELTA;
            }
            return res;
        }
    }

    [Serializable]
    public class ScrollRectExtendedEvent : UnityEngine.Events.UnityEvent<Vector2, RectTransform> { }
}
