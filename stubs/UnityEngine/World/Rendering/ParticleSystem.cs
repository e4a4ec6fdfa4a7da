// Engine stand-in: UnityEngine.ParticleSystem with no particles drawn, only its life: it plays when
// its object becomes active (play on awake), a non-looping system stops emitting after its
// duration, and it stays alive while emitting and for one particle lifetime after.
namespace UnityEngine
{
    public sealed class ParticleSystem : Component
    {
        [SerializeField]
        float m_Duration = 5f;
        [SerializeField]
        bool m_Loop = true;
        [SerializeField]
        bool m_PlayOnAwake = true;
        [SerializeField]
        float m_StartLifetime = 5f;

        bool m_WasActive;
        bool m_Emitting;
        float m_PlayTime;
        float m_StopTime = float.NegativeInfinity;

        static ParticleSystem()
        {
            Engine.FrameHooks += () =>
            {
                foreach (ParticleSystem ps in LiveComponents<ParticleSystem>.All())
                    ps.Refresh();
            };
        }

        public ParticleSystem()
        {
            LiveComponents<ParticleSystem>.Add(this);
        }

        public void Play()
        {
            m_Emitting = true;
            m_PlayTime = Time.time;
        }

        public bool IsAlive(bool withChildren)
        {
            if (withChildren)
            {
                foreach (ParticleSystem ps in GetComponentsInChildren<ParticleSystem>())
                {
                    if (ps.AliveSelf())
                        return true;
                }
                return false;
            }
            return AliveSelf();
        }

        bool AliveSelf()
        {
            Refresh();
            return m_Emitting || Time.time < m_StopTime + m_StartLifetime;
        }

        // Follows the object's activation (play on awake, cleared when deactivated) and ends the
        // emission of a non-looping system after its duration.
        void Refresh()
        {
            bool active = gameObject != null && gameObject.activeInHierarchy;
            if (active && !m_WasActive && m_PlayOnAwake)
                Play();
            if (!active && m_WasActive)
            {
                m_Emitting = false;
                m_StopTime = float.NegativeInfinity;
            }
            m_WasActive = active;
            if (m_Emitting && !m_Loop && Time.time >= m_PlayTime + m_Duration)
            {
                m_Emitting = false;
                m_StopTime = m_PlayTime + m_Duration;
            }
        }
    }
}
