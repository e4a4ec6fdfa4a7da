/*
 * Lays out a UI element's children on a circle, optionally rotating each child and turning child
 * Images into equal pie slices. OnEnable and both layout input passes run CalculateRadial, then
 * UpdateRotation, then UpdateFill. The order matters because CalculateRadial resets each rotation
 * to identity before UpdateRotation sets it. Positions are written during the input passes, so the
 * SetLayout overrides are left empty.
 */
using UnityEngine;
using System;

namespace UnityEngine.UI
{
    public class RadialLayoutGroup : LayoutGroup
    {
        public float Radius = 50;

        [Range(0.0f, 360.0f)]
        public float MaxAngle = 360;
        [Range(0.0f, 360.0f)]
        public float MinAngle;
        [Range(0.0f, 360.0f)]
        public float StartAngle;
        public float Space;

        public bool Clockwise = true;
        public bool SyncRotation;
        public bool SetFill;

        protected override void OnEnable()
        {
            base.OnEnable();
            CalculateRadial();
            UpdateRotation();
            UpdateFill();
        }

        public override void SetLayoutHorizontal()
        {

        }

        public override void SetLayoutVertical()
        {

        }

        public override void CalculateLayoutInputVertical()
        {
            CalculateRadial();
            UpdateRotation();
            UpdateFill();
        }
        public override void CalculateLayoutInputHorizontal()
        {
            CalculateRadial();
            UpdateRotation();
            UpdateFill();
        }

        private void CalculateRadial()
        {
            // Clearing first releases removed children; each remaining child is re-registered
            // below, so the inspector shows its anchors, pivot, position and rotation as driven.
            m_Tracker.Clear();
            if (transform.childCount == 0)
                return;

            // MinAngle and MaxAngle only set the span: 360 degrees over 4 children gives 90 per
            // step.
            var angleStep = (MaxAngle - MinAngle) / transform.childCount;

            for (int i = 0; i < transform.childCount; i++)
            {
                var rectChild = (RectTransform)transform.GetChild(i);
                if (rectChild != null)
                {
                    m_Tracker.Add(this, rectChild, DrivenTransformProperties.Anchors | DrivenTransformProperties.AnchoredPosition | DrivenTransformProperties.Pivot | DrivenTransformProperties.Rotation | DrivenTransformProperties.Rotation);

                    // StartAngle offsets every slot, so 30 with step 90 puts children at 30, 120,
                    // 210 and 300 degrees.
                    var angle = (StartAngle + (angleStep) * i) * Mathf.Deg2Rad;

                    Vector3 pos;
                    if (Clockwise)
                    {
                        // Sine for x and cosine for y puts 0 degrees at the top and moves
                        // clockwise; the other branch starts at the right and turns
                        // counter-clockwise.
                        pos = new Vector3((Mathf.Sin(angle)), (Mathf.Cos(angle)), rectChild.localPosition.z);
                    }
                    else
                    {
                        pos = new Vector3((Mathf.Cos(angle)), (Mathf.Sin(angle)), rectChild.localPosition.z);
                    }

                    // A lone child is centred rather than placed on the rim.
                    if(transform.childCount > 1)
                    {
                        rectChild.localPosition = pos * Radius;
                    }
                    else
                    {
                        rectChild.localPosition = Vector3.zero;
                    }
                    
                    rectChild.localRotation = Quaternion.identity;

                    rectChild.pivot = rectChild.anchorMax = rectChild.anchorMin = new Vector2(0.5f, 0.5f);
                }
            }
        }

        public void UpdateFill()
        {
            if (!SetFill)
                return;

            for (int i = 0; i < transform.childCount; i++)
            {
                var rectChild = (RectTransform)transform.GetChild(i);
                if (rectChild != null)
                {
                    // Every child needs an Image; each fills 1/count, so 4 children get a quarter
                    // each.
                    var image = rectChild.GetComponent<Image>();
                    image.type = Image.Type.Filled;
                    image.fillOrigin = 1;
                    image.fillAmount = (1f / (transform.childCount));
                }
            }
        }

        public void UpdateRotation()
        {
            if (!SyncRotation)
                return;
            var angleStep = (MaxAngle - MinAngle) / transform.childCount;
            // Half of 360/count centres each rotation in its slice: 4 children at 90-degree steps
            // with StartAngle 0 turn to 45, 135, 225 and 315.
            var shift = 360f / transform.childCount;
            for (int i = 0; i < transform.childCount; i++)
            {
                var rectChild = (RectTransform)transform.GetChild(i);
                if (rectChild != null)
                {
                    rectChild.localRotation = Quaternion.Euler(0f, 0f, i * angleStep + StartAngle + shift / 2f);
                }
            }
        }
    }
}
