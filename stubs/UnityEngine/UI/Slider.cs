// Engine stand-in: UnityEngine.UI.Slider: value kept within minValue..maxValue (whole if wholeNumbers);
// a change of value fires onValueChanged.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    /// <summary>
    /// This stub moves no fill or handle and takes no drag or key, unlike Unity's Slider; only
    /// setting value, its limits or wholeNumbers changes it.
    /// </summary>
    [RequireComponent(typeof(RectTransform))]
    public class Slider : Selectable
    {
        [Serializable]
        public class SliderEvent : UnityEvent<float>
        {
        }

        [SerializeField]
        float m_MinValue;

        [SerializeField]
        float m_MaxValue = 1f;

        [SerializeField]
        bool m_WholeNumbers;

        [SerializeField]
        protected float m_Value;

        [SerializeField]
        SliderEvent m_OnValueChanged = new SliderEvent();

        public float minValue
        {
            get { return m_MinValue; }
            set
            {
                if (m_MinValue == value)
                    return;
                m_MinValue = value;
                Set(m_Value, true);
            }
        }

        public float maxValue
        {
            get { return m_MaxValue; }
            set
            {
                if (m_MaxValue == value)
                    return;
                m_MaxValue = value;
                Set(m_Value, true);
            }
        }

        public bool wholeNumbers
        {
            get { return m_WholeNumbers; }
            set
            {
                if (m_WholeNumbers == value)
                    return;
                m_WholeNumbers = value;
                Set(m_Value, true);
            }
        }

        public virtual float value
        {
            get { return m_WholeNumbers ? Mathf.Round(m_Value) : m_Value; }
            set { Set(value, true); }
        }

        public SliderEvent onValueChanged
        {
            get { return m_OnValueChanged; }
            set { m_OnValueChanged = value; }
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            Set(m_Value, false);
        }

        float ClampValue(float input)
        {
            float v = Mathf.Clamp(input, m_MinValue, m_MaxValue);
            return m_WholeNumbers ? Mathf.Round(v) : v;
        }

        protected virtual void Set(float input, bool sendCallback)
        {
            float v = ClampValue(input);
            if (m_Value == v)
                return;
            m_Value = v;
            if (sendCallback)
                m_OnValueChanged.Invoke(v);
        }
    }
}
