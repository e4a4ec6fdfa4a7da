// Engine stand-in: UnityEngine.Rigidbody. Keeps a velocity that forces change and moves its
// transform by it each frame (slowed by drag); MovePosition moves it at the next step. No gravity
// and no contacts: nothing here collides.
namespace UnityEngine
{
    public sealed class Rigidbody : Component
    {
        [SerializeField]
        float m_Mass = 1f;
        [SerializeField]
        float m_Drag;
        [SerializeField]
        bool m_IsKinematic;

        Vector3 m_Velocity;
        Vector3? m_MoveTo;

        static Rigidbody()
        {
            Engine.FrameHooks += StepAll;
        }

        public Rigidbody()
        {
            LiveComponents<Rigidbody>.Add(this);
        }

        public void AddForce(Vector3 force, ForceMode mode)
        {
            if (m_IsKinematic)
                return;
            float dt = Time.fixedDeltaTime;
            switch (mode)
            {
                case ForceMode.Force:
                    m_Velocity += force * dt / m_Mass;
                    break;
                case ForceMode.Acceleration:
                    m_Velocity += force * dt;
                    break;
                case ForceMode.Impulse:
                    m_Velocity += force / m_Mass;
                    break;
                case ForceMode.VelocityChange:
                    m_Velocity += force;
                    break;
            }
        }

        public void MovePosition(Vector3 position)
        {
            m_MoveTo = position;
        }

        static void StepAll()
        {
            // This runs once per frame with Time.deltaTime, while Unity moves bodies in fixed
            // steps of Time.fixedDeltaTime.
            float dt = Time.deltaTime;
            foreach (Rigidbody body in LiveComponents<Rigidbody>.Active())
                body.Step(dt);
        }

        void Step(float dt)
        {
            if (m_MoveTo.HasValue)
            {
                transform.position = m_MoveTo.Value;
                m_MoveTo = null;
            }
            if (m_IsKinematic || dt <= 0f)
                return;
            m_Velocity *= Mathf.Clamp01(1f - m_Drag * dt);
            if (m_Velocity != Vector3.zero)
                transform.position += m_Velocity * dt;
        }
    }
}
