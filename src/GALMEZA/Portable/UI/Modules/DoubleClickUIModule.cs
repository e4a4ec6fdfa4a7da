/*
 * Detects two pointer clicks within 0.35 seconds and runs one stored callback. SetDoubleClick
 * replaces that callback, and Clear drops it.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

namespace GALMEZA.Portable.UI.Modules
{
    public class DoubleClickUIModule : SimpleUIModule, IPointerClickHandler
    {

        public event Action OnDoubleClick;
        public const float DoubleClickInterval = .35f;

        /// <summary>
        /// -1 means no first click is pending. It returns to -1 after a double click, so a third
        /// quick click starts a new pair.
        /// </summary>
        public float ClickTime = -1;


        public void SetDoubleClick(Action callback)
        {
            OnDoubleClick = callback;
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            // Example: clicks at 2.00 and 2.30 fire, since 0.30 < 0.35.
            if ((OnDoubleClick != null) && Time.time - ClickTime < DoubleClickInterval)
            {
                OnDoubleClick();
                ClickTime = -1;
                return;
            }
            ClickTime = Time.time;
        }
        public override void Clear()
        {
            OnDoubleClick = null;
        }
    }
}
