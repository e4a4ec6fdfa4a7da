/*
 * Counts frames and, once per measuring period of real time, turns the count into a
 * frames-per-second figure. OnChange fires only when that figure differs from the last one. Update
 * must run once per frame for the figure to hold.
 */
using System;

namespace GALMEZA.Reusable
{
    [Serializable]
    public class FramesCounter
    {
        public event Action<int> OnChange;

        private int m_FpsAccumulator = 0;
        private int m_CurrentFps;

        private float _fpsMeasurePeriod = float.MaxValue;
        /// <summary>
        /// Because the start mark is float.MinValue, the first Update publishes at once: with
        /// period 0.3, one frame gives (int)(1 / 0.3) = 3.
        /// </summary>
        private float m_FpsNextPeriod = float.MinValue;

        public float FpsMeasurePeriod
        {
            get { return _fpsMeasurePeriod; }
        }

        public FramesCounter(float fpsMeasurePeriod)
        {
            _fpsMeasurePeriod = fpsMeasurePeriod;
        }

        public int CurrentFps
        {
            get { return m_CurrentFps; }

            private set
            {
                if (m_CurrentFps != value)
                {
                    m_CurrentFps = value;

                    if (OnChange != null) OnChange(value);
                }
            }
        }

        public void Update()
        {
            m_FpsAccumulator++;
            if (UnityEngine.Time.realtimeSinceStartup > m_FpsNextPeriod + _fpsMeasurePeriod)
            {
                // Divides by the nominal period, not the time that actually passed: 20 frames with
                // period 0.3 give (int)66.67 = 66.
                CurrentFps = (int)(m_FpsAccumulator / _fpsMeasurePeriod);
                m_FpsAccumulator = 0;
                m_FpsNextPeriod = UnityEngine.Time.realtimeSinceStartup;
            }
        }

    }
}
