/*
 * Simple audio event that can also fade a source's volume through a coroutine run on a
 * caller-supplied MonoBehaviour. The asset keeps one fade handle for every caller, so a new Fade
 * stops whichever fade was running.
 */
using System;
using System.Collections;
using UnityEngine;

namespace GALMEZA.Reusable.Scriptable
{
    [CreateAssetMenu(menuName = "Audio Events/Fading")]
    public class FadingAudioEvent : SimpleAudioEvent
    {
        private IEnumerator _audioFade;
        private MonoBehaviour _lastHanler;

        public float FadeSpeed = 1f;

        /// <summary>
        /// Each frame moves the volume by the fraction deltaTime times FadeSpeed of the remaining
        /// gap. For example, volume 1, target 0, deltaTime 0.02 and FadeSpeed 1 give 0.98. The loop
        /// stops within 0.05 of the target or when the source is destroyed.
        /// </summary>
        public IEnumerator AudioFade(AudioSource CurrentSource, float targetVolume)
        {
            while (CurrentSource != null && Math.Abs(CurrentSource.volume - targetVolume) > 0.05f)
            {
                CurrentSource.volume = Mathf.Lerp(CurrentSource.volume, targetVolume, Time.deltaTime * FadeSpeed);
                yield return null;
            }
        }

        public void Fade(float targetVolume, AudioSource source, MonoBehaviour handler)
        {
            if (_lastHanler != null && _audioFade != null)
            {
                _lastHanler.StopCoroutine(_audioFade);
            }
            _lastHanler = handler;
            _audioFade = AudioFade(source, targetVolume);
            _lastHanler.StartCoroutine(_audioFade);
        }
    }
}
