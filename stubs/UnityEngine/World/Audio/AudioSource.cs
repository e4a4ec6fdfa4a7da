// Engine stand-in: UnityEngine.AudioSource and AudioClip, with no sound. A source plays from Play
// until Stop; a clip that does not loop ends after its length (at the source's pitch, in real
// time) unless its length is unknown (0), as placeholder clips' is.
namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        [SerializeField]
        int m_Samples;
        [SerializeField]
        int m_Channels = 1;
        [SerializeField]
        int m_Frequency = 44100;

        AudioClip()
        {
            name = "";
        }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, m_Samples = lengthSamples, m_Channels = channels, m_Frequency = frequency };
        }

        public float length
        {
            get { return m_Frequency > 0 ? (float)m_Samples / m_Frequency : 0f; }
        }
    }

    public sealed class AudioSource : Behaviour
    {
        [SerializeField]
        AudioClip m_Clip;
        [SerializeField]
        float m_Volume = 1f;
        [SerializeField]
        float m_Pitch = 1f;
        [SerializeField]
        bool m_Loop;

        bool m_Playing;
        float m_StartTime;

        public AudioClip clip
        {
            get { return m_Clip; }
            set { m_Clip = value; }
        }

        public float volume
        {
            get { return m_Volume; }
            set { m_Volume = Mathf.Clamp01(value); }
        }

        public float pitch
        {
            get { return m_Pitch; }
            set { m_Pitch = value; }
        }

        public bool isPlaying
        {
            get
            {
                if (!m_Playing || !isActiveAndEnabled || m_Clip == null)
                    return false;
                float length = m_Clip.length;
                if (m_Loop || length <= 0f)
                    return true;
                return (Time.unscaledTime - m_StartTime) * Mathf.Abs(m_Pitch) < length;
            }
        }

        public void Play()
        {
            if (m_Clip == null || !isActiveAndEnabled)
                return;
            m_Playing = true;
            m_StartTime = Time.unscaledTime;
        }

        public void Stop()
        {
            m_Playing = false;
        }

        // a one-shot plays beside the source's own clip and changes nothing of its state
        public void PlayOneShot(AudioClip clip)
        {
        }
    }
}
