/*
 * Queues timed on-screen tips and every frame picks one to show, handing it to TipsUIController
 * only when the choice changes. Tips with a message already queued are ignored, and expiry is
 * measured in unscaled time.
 */
using System.Collections.Generic;
using System.Linq;
using GALMEZA.Portable.Singletons;
using UnityEngine;

namespace GALMEZA.Game.Tips
{
    public class TipsManager : AutoSingletonMonoBehaviour<TipsManager>
    {
        public TipsUIController UIContoller;
        [SerializeField] private GameTip _currentTip;

        public List<GameTip> _tips = new List<GameTip>(1);

        public void AddTip(string message, float expirationTime = 3f, int priority = 0)
        {
            AddTip(new GameTip(message, expirationTime, priority));
        }

        public void AddTip(GameTip tip)
        {
            if(_tips.Any(x => x.Message == tip.Message)) return;
            tip.StartTime = Time.unscaledTime;
            _tips.Add(tip);
        }

        private GameTip CalculateActiveTip()
        {
            var i = 0;
            GameTip best = null;
            // Expired tips are removed during the scan, and priority picks among the rest. A tip
            // ranked below the shown one is skipped, and among the others the first with the
            // highest priority wins: with a priority-1 tip showing, tips of priority 0, 2, 2 yield
            // the first 2. If none qualifies, null hides the panel for a frame, and any lower tip
            // can be chosen on the next frame.
            while(i < _tips.Count)
            {
                var t = _tips[i];
                if (Time.unscaledTime > t.StartTime + t.ExpirationTime)
                {
                    _tips.Remove(t);
                    // No increment here because removal shifts the next tip into index i.
                    continue;
                }

                if((_currentTip != null &&
                    t.Priority < _currentTip.Priority) ||
                    (best != null && t.Priority <= best.Priority))
                {
                    i++;
                    continue;
                }
                
                best = t;
                i++;
            }

            return best;
        }
        
        private void Start()
        {
            UIContoller.SetActive(false);
        }

        public GameTip CurrentTip
        {
            get => _currentTip;
            set
            {
                if (_currentTip != value)
                {
                    _currentTip = value;
                    UIContoller.SetTip(_currentTip);
                }
            }
        }

        private void Update()
        {
            CurrentTip = CalculateActiveTip();
        }
    }
    
    [System.Serializable]
    public class GameTip
    {
        public int Priority;
        public float ExpirationTime;
        public string Message;
        public float StartTime;
        
        public GameTip(string message, float expirationTime = 1f, int priority = 0)
        {
            Message = message;
            ExpirationTime = expirationTime;
            Priority = priority;
             StartTime = -1f;
        }
    }
}
