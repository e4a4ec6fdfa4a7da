/*
 * Plays a random clip from Clips, with volume and pitch drawn from their ranges.
 */
using UnityEngine;

namespace GALMEZA.Reusable.Scriptable
{
    [CreateAssetMenu(menuName = "Audio Events/Simple")]
    public class SimpleAudioEvent : AudioEvent
    {
        public AudioClip[] Clips;

        [MinMaxRange(0f, 1f)]
        public RangedFloat Volume = new RangedFloat(0.9f, 1f);

        [MinMaxRange(0f, 2f)]
        public RangedFloat Pitch = new RangedFloat(0.9f, 1.1f);

        public override void Play(AudioSource source)
        {
            // With no clips, the source is left untouched.
            if (Clips.Length == 0)
            {
                return;
            }

            // Integer Random.Range excludes its upper bound, so the index stays inside the array.
            source.clip = Clips[Random.Range(0, Clips.Length)];
            source.volume = Volume.RandomValue;
            source.pitch = Pitch.RandomValue;
            source.Play();
        }
    }
}
