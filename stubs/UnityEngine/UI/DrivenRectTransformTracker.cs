// Engine stand-in: UnityEngine.DrivenRectTransformTracker and DrivenTransformProperties. The tracker
// only marks, for the editor, which rect values a layout drives; in a player it keeps nothing.
using System;

namespace UnityEngine
{
    public struct DrivenRectTransformTracker
    {
        public void Add(Object driver, RectTransform rectTransform, DrivenTransformProperties drivenProperties)
        {
        }

        public void Clear()
        {
        }
    }

    [Flags]
    public enum DrivenTransformProperties
    {
        Rotation = 16,
        AnchoredPosition = 6,
        Anchors = 3840,
        Pivot = 49152
    }
}
