/*
 * Base class for cutscenes. Subclasses implement running, pausing, resuming and stopping, and call
 * Complete to raise OnComplete. C# field-like events can only be raised by the declaring class,
 * and nothing here raises OnStart, OnPaused or OnResumed.
 */
using System;
using UnityEngine;

namespace GALMEZA.Game.Cutscenes
{
    public abstract class AbstractCutscene : MonoBehaviour
    {
        public abstract void Run();

        public abstract void Run(object data);
        public abstract void Pause();
        public abstract void Resume();


        public abstract void Stop(bool callComplete);


        public event Action OnStart;
        public event Action OnComplete;
        public event Action OnPaused;
        public event Action OnResumed;

        protected virtual void Complete()
        {
            if (OnComplete != null) OnComplete();
        }
    }
}
