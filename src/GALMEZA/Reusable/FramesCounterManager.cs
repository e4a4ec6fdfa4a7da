/*
 * Keeps a shared list of FramesCounter instances, ticks each one every frame and hands out a
 * counter per measuring period, creating one when none matches.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GALMEZA.Portable.Singletons;
using UnityEngine;

namespace GALMEZA.Reusable
{
    public class FramesCounterManager : AutoSingletonMonoBehaviour<FramesCounterManager>
    {
        private List<FramesCounter> _counters = new List<FramesCounter>()
        {
            new FramesCounter(0.3f), new FramesCounter(3f)
        };

        public FramesCounter GetCouner(float rate)
        {
            // Periods within 0.1 share a counter: 0.35 returns the 0.3 one, while 1 creates a new
            // counter and keeps it.
            var result = _counters.FirstOrDefault(x => Math.Abs(x.FpsMeasurePeriod - rate) < 0.1f);

            if (result == null)
            {
                result = new FramesCounter(rate);
                _counters.Add(result);
            }

            return result;
        }

        private void Init()
        {
            _counters = new List<FramesCounter>()
            {
                new FramesCounter(0.3f), new FramesCounter(3f)
            };
        }

        private void Update()
        {
            // Rebuilds only the default 0.3 and 3 second counters; counters that GetCouner added
            // earlier are not restored.
            if (_counters == null)
            {
                Init();
            }

            for (var i = 0; i < _counters.Count; i++)
            {
                _counters[i].Update();
            }
        }
    }
}
