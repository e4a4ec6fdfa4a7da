/*
 * Base asset for sound events that configure and play an AudioSource.
 */
using UnityEngine;

namespace GALMEZA.Reusable.Scriptable
{
    public abstract class AudioEvent : ScriptableObject
    {
        public abstract void Play(AudioSource source);
    }
}
