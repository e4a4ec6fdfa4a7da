/*
 * Carries a NavMeshAgent across off-mesh links and tells the velocity to follow meanwhile. The
 * navigation here has no off-mesh links (the agent is never on one), so the velocity to follow is
 * the agent's own desired velocity.
 */
using UnityEngine;
using UnityEngine.AI;

[RequireComponent(typeof(NavMeshAgent))]
public class AgentLinkMover : MonoBehaviour
{
    [SerializeField]
    private NavMeshAgent _agent;

    public Vector3 DesiredVelovicty
    {
        get
        {
            if (!_agent)
            {
                _agent = GetComponent<NavMeshAgent>();
            }

            return _agent.desiredVelocity;
        }
    }
}
