// Engine stand-in: UnityEngine.AI.NavMeshAgent. The whole world is walkable and paths are straight:
// each frame an enabled agent on an active object that has a destination and is not stopped moves
// toward it at its speed (turning toward where it goes if updateRotation) until it is within
// stoppingDistance.
namespace UnityEngine.AI
{
    public sealed class NavMeshAgent : Behaviour
    {
        [SerializeField]
        float m_Speed = 3.5f;
        [SerializeField]
        float m_AngularSpeed = 120f;
        [SerializeField]
        float m_StoppingDistance;
        /// <summary>
        /// The radius is only stored and read back: agents here pass through one another, whereas
        /// Unity's agents use their radius to steer round other agents.
        /// </summary>
        [SerializeField]
        float m_Radius = 0.5f;
        [SerializeField]
        bool m_UpdatePosition = true;
        [SerializeField]
        bool m_UpdateRotation = true;

        bool m_HasPath;
        bool m_IsStopped;
        Vector3 m_Destination;
        Vector3? m_NextPosition;

        static NavMeshAgent()
        {
            Engine.FrameHooks += () =>
            {
                foreach (NavMeshAgent agent in LiveComponents<NavMeshAgent>.Active())
                {
                    if (agent.enabled)
                        agent.Step(Time.deltaTime);
                }
            };
        }

        public NavMeshAgent()
        {
            LiveComponents<NavMeshAgent>.Add(this);
        }

        public float speed
        {
            get { return m_Speed; }
            set { m_Speed = value; }
        }

        public float stoppingDistance
        {
            get { return m_StoppingDistance; }
            set { m_StoppingDistance = value; }
        }

        public float radius
        {
            get { return m_Radius; }
            set { m_Radius = value; }
        }

        public bool updatePosition
        {
            get { return m_UpdatePosition; }
            set
            {
                if (value && !m_UpdatePosition && m_NextPosition.HasValue)
                    transform.position = m_NextPosition.Value;
                else if (!value && m_UpdatePosition)
                    m_NextPosition = transform.position;
                m_UpdatePosition = value;
            }
        }

        public bool updateRotation
        {
            get { return m_UpdateRotation; }
            set { m_UpdateRotation = value; }
        }

        public bool isStopped
        {
            get { return m_IsStopped; }
            set { m_IsStopped = value; }
        }

        public bool isOnNavMesh
        {
            get { return isActiveAndEnabled; }
        }

        /// <summary>
        /// Always false, because this stub has no off-mesh links; Unity's agent reports true while
        /// it crosses one.
        /// </summary>
        public bool isOnOffMeshLink
        {
            get { return false; }
        }

        public Vector3 destination
        {
            get { return m_HasPath ? m_Destination : nextPosition; }
            set { SetDestination(value); }
        }

        // where the simulated agent stands (the transform's position while updatePosition is on)
        public Vector3 nextPosition
        {
            get { return m_UpdatePosition || !m_NextPosition.HasValue ? transform.position : m_NextPosition.Value; }
        }

        public float remainingDistance
        {
            get { return m_HasPath ? Vector3.Distance(nextPosition, m_Destination) : 0f; }
        }

        // the velocity the agent wants: full speed toward the destination until it is close enough
        public Vector3 desiredVelocity
        {
            get
            {
                if (!m_HasPath || m_IsStopped || remainingDistance <= m_StoppingDistance)
                    return Vector3.zero;
                return (m_Destination - nextPosition).normalized * m_Speed;
            }
        }

        public bool SetDestination(Vector3 target)
        {
            if (!isActiveAndEnabled)
                return false;
            m_Destination = target;
            m_HasPath = true;
            return true;
        }

        public void ResetPath()
        {
            m_HasPath = false;
        }

        /// <summary>
        /// Always true, since every point counts as walkable here; Unity's Warp returns false for a
        /// point off the NavMesh.
        /// </summary>
        public bool Warp(Vector3 newPosition)
        {
            transform.position = newPosition;
            m_NextPosition = newPosition;
            m_HasPath = false;
            return true;
        }

        /// <summary>
        /// The agent starts and stops at full speed, with none of the acceleration or braking of
        /// Unity's agent.
        /// </summary>
        void Step(float dt)
        {
            Vector3 from = nextPosition;
            if (!m_HasPath || m_IsStopped || dt <= 0f)
                return;
            Vector3 toTarget = m_Destination - from;
            float distance = toTarget.magnitude;
            if (distance <= m_StoppingDistance)
                return;
            // full steps at its speed: the last one ends inside the stopping distance, as Unity's agent does
            float step = Mathf.Min(m_Speed * dt, distance);
            if (step <= 0f)
                return;
            Vector3 direction = toTarget / distance;
            Vector3 to = from + direction * step;
            m_NextPosition = to;
            if (m_UpdatePosition)
                transform.position = to;
            Vector3 flat = new Vector3(direction.x, 0f, direction.z);
            if (m_UpdateRotation && flat.sqrMagnitude > 1e-6f)
                transform.rotation = Quaternion.RotateTowards(transform.rotation, Quaternion.LookRotation(flat), m_AngularSpeed * dt);
        }
    }
}
