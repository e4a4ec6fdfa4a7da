/*
 * A RangedFloat holding a current value, kept clamped to the range, that announces changes and
 * hits on either limit through events.
 */
using UnityEngine;
using System;

namespace GALMEZA.Reusable
{
    [Serializable]
    public class RangedFloatValue : RangedFloat
    {
        public RangedFloatValue()
        {
        }

        public RangedFloatValue(float minValue, float maxValue, float currentValue)
        {
            MinValue = minValue;
            MaxValue = maxValue;
            CurrentValue = currentValue; // ORDER is REQUIRED
        }

        public void SetValues(float minValue = default, float maxValue = Mathf.Infinity, float currentValue = default)
        {
            MinValue = minValue;
            MaxValue = maxValue;
            CurrentValue = currentValue; // ORDER is REQUIRED
        }

        [SerializeField]
        private float _currentValue;

        public float CurrentValue
        {
            get => _currentValue;
            // Clamps, raises OnValueChange only when the stored value changes, then raises
            // OnBecomeMin or OnBecomeMax on every set landing on a limit, even an unchanged one;
            // when min equals max only OnBecomeMin fires.
            set
            {
                var calculatedValue = Mathf.Clamp(value, MinValue, MaxValue);
                if (_currentValue != calculatedValue)
                {
                    _currentValue = calculatedValue;
                    OnValueChange?.Invoke(_currentValue);
                }

                if (_currentValue == MinValue)
                {
                    OnBecomeMin();
                }
                else if (_currentValue == MaxValue)
                {
                    OnBecomeMax();
                }
            }
        }

        public void AddUnclamped(float value)
        {
            // Wraps by MaxValue before clamping: max 360, current 350, adding 20 gives 10.
            value = (value + CurrentValue) % MaxValue;
            CurrentValue = value;
        }

        public event Action<float> OnValueChange;

        /// <summary>
        /// The empty starting handler lets the setter invoke these without a null check.
        /// </summary>
        public event Action OnBecomeMax = () => { };

        public event Action OnBecomeMin = () => { };

        public float Percents
        {
            get => ((_currentValue - MinValue) / (MaxValue - MinValue));
            // Maps a fraction back through the setter: 0.25 of 0..100 sets 25.
            set => CurrentValue = MinValue + ((MaxValue - MinValue) * value);
        }

        /// <summary>
        /// Writes the field directly, so no events fire.
        /// </summary>
        public void SetCurrentToMax() => _currentValue = MaxValue;
    }
}
