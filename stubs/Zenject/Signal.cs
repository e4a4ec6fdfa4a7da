// Stand-in for Zenject 5's signals: SignalBase and Signal<..., TDerived> with Listen, Unlisten and a synchronous Fire.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Zenject
{
    public abstract class SignalBase
    {
        // Zenject asserts on a listener added twice: the second is not added
        internal static bool CanAdd<TListener>(List<TListener> listeners, TListener listener, Type signalType) where TListener : Delegate
        {
            if (!listeners.Contains(listener))
                return true;
            // Zenject's assert throws at this point; this stub only logs the error.
            Debug.LogError("Tried to add method '" + listener.Method.Name + "' to signal '" + signalType.Name + "' but it has already been added");
            return false;
        }
    }

    public class Signal<TParam1, TDerived> : SignalBase where TDerived : Signal<TParam1, TDerived>
    {
        readonly List<Action<TParam1>> _listeners = new List<Action<TParam1>>();

        public void Listen(Action<TParam1> listener)
        {
            if (CanAdd(_listeners, listener, GetType()))
                _listeners.Add(listener);
        }

        public void Unlisten(Action<TParam1> listener)
        {
            // Removing a listener that was never added does nothing here, while Zenject 5 asserts
            // on it.
            _listeners.Remove(listener);
        }

        public void Fire(TParam1 p1)
        {
            // Only the listeners added here are called; Zenject 5 also hands the signal to its
            // SignalManager, which this stub does not.
            foreach (Action<TParam1> listener in _listeners.ToArray())
                listener(p1);
        }
    }

    public class Signal<TParam1, TParam2, TDerived> : SignalBase where TDerived : Signal<TParam1, TParam2, TDerived>
    {
        readonly List<Action<TParam1, TParam2>> _listeners = new List<Action<TParam1, TParam2>>();

        public void Listen(Action<TParam1, TParam2> listener)
        {
            if (CanAdd(_listeners, listener, GetType()))
                _listeners.Add(listener);
        }

        public void Unlisten(Action<TParam1, TParam2> listener)
        {
            _listeners.Remove(listener);
        }

        public void Fire(TParam1 p1, TParam2 p2)
        {
            foreach (Action<TParam1, TParam2> listener in _listeners.ToArray())
                listener(p1, p2);
        }
    }

    public class Signal<TParam1, TParam2, TParam3, TDerived> : SignalBase where TDerived : Signal<TParam1, TParam2, TParam3, TDerived>
    {
        readonly List<Action<TParam1, TParam2, TParam3>> _listeners = new List<Action<TParam1, TParam2, TParam3>>();

        public void Listen(Action<TParam1, TParam2, TParam3> listener)
        {
            if (CanAdd(_listeners, listener, GetType()))
                _listeners.Add(listener);
        }

        public void Unlisten(Action<TParam1, TParam2, TParam3> listener)
        {
            _listeners.Remove(listener);
        }

        public void Fire(TParam1 p1, TParam2 p2, TParam3 p3)
        {
            foreach (Action<TParam1, TParam2, TParam3> listener in _listeners.ToArray())
                listener(p1, p2, p3);
        }
    }
}
