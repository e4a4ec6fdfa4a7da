/*
 * Moves a SmartAI through a NavMeshAgent and keeps the animator's Speed parameter in step with the
 * agent speed. Speed changes go through LerpSpeed, which runs one coroutine that eases towards
 * _targetSpeed. SetSpeed jumps instantly and cancels that easing, and Slow drops the speed and
 * then eases it back. RandomNavMeshPoint is the static helper the states use to pick destinations
 * on the navmesh.
 */
using System;
using System.Collections;
using System.Diagnostics.CodeAnalysis;
using GALMEZA.Game;
using GALMEZA.Game.Person;
using GALMEZA.Patterns;
using UnityEngine;
using UnityEngine.AI;
using Debug = UnityEngine.Debug;
using Random = UnityEngine.Random;

namespace GALMEZA.Game.AI
{
    public class SmartAIMove : MoveController
    {
        [SerializeField] private NavMeshAgent _agent;

        /// <summary>
        /// Looks up the agent on first access when none is assigned.
        /// </summary>
        public NavMeshAgent NavAgent
        {
            get
            {
                if (_agent == null)
                    _agent = gameObject.GetComponent<NavMeshAgent>();
                return _agent;
            }
            private set
            {
                _agent = value;
            }
        }

        [SerializeField] private Animator _animator;
        public SmartAI Entity;

        public void Awake()
        {
            _animator = GetComponentInChildren<Animator>();

            // Starts stationary, so later LerpSpeed calls ease up from zero.
            NavAgent.speed = 0;
            _animator.SetFloat("Speed", CalculateAnimatorSpeed(_agent.speed));
        }

        [ContextMenu("Initialize")]
        public void Initialize()
        {
            // Fills only missing references, looking for the animator on this object before its
            // children.
            if (!_agent) _agent = GetComponent<NavMeshAgent>();
            if (!_animator) _animator = GetComponent<Animator>();
            if (!_animator) _animator = GetComponentInChildren<Animator>();
        }

        /// <summary>
        /// Move, LookDelta and LookAt throw NotImplementedException; only MoveTo forwards to the
        /// agent.
        /// </summary>
        public override void Move(float _horizontalInput, float _verticalInput,
            PersonInput.PersonMoveState state)
        {
            throw new NotImplementedException();
        }

        public override void MoveTo(Vector3 worldPosition)
        {
            _agent.SetDestination(worldPosition);
        }

        public override void LookDelta(float _horizontalInput, float _verticalInput)
        {
            throw new NotImplementedException();
        }

        public override void LookAt(Vector3 position)
        {
            throw new NotImplementedException();
        }


        public void SetActive(bool state)
        {
            NavAgent.stoppingDistance = 0.15f;
            // Turning the agent off and then on forces a fresh enable when state is true; when
            // state is false, the agent ends disabled.
            NavAgent.enabled = !state;
            NavAgent.enabled = state;
            
        }

        private void OnDrawGizmos()
        {
            if (NavAgent)
            {
                Gizmos.color = Color.white;
                Gizmos.DrawLine(transform.position, NavAgent.destination);
            }
        }

        public static Vector3 RandomNavMeshPoint(Vector3 origin, float radius, int count = 0)
        {
            // Gives up after the attempts with count 0 to 100 and returns the origin unchanged.
            if(count>100)return origin;
            if (radius == 0)
                Debug.LogWarning("radius == 0");

            NavMeshHit hit;
            // Takes a candidate within radius of the origin and snaps it to the navmesh within
            // twice the radius. With radius 5, the result can lie up to 15 units from the origin.
            var newPoint = origin + Random.insideUnitSphere * radius;

            var isReadyPoint = NavMesh.SamplePosition(newPoint, out hit, radius * 2, 1);
            Debug.DrawLine(origin, newPoint, Color.red,1);
            if (!isReadyPoint)
                return RandomNavMeshPoint(origin, radius, ++count);

            return hit.position;
        }

        public float CalculateAnimatorSpeed(float value)
        {
            if (Entity == null || this.Entity.Data == null)
                return 0;

            // Adds how far value lies through 0..WalkSpeed and through WalkSpeed..RunSpeed, as
            // computed by Base.Percents.
            float fromWalk = Base.Percents(value, 0, this.Entity.Data.WalkSpeed);
            float fromRun = Base.Percents(value, this.Entity.Data.WalkSpeed, this.Entity.Data.RunSpeed);

            return fromWalk + fromRun;
        }

        /// <summary>
        /// Handle of the running easing coroutine; null means none is running.
        /// </summary>
        IEnumerator _lerpingSpeed;
        private float _targetSpeed = -1;

        private void OnDisable()
        {
            // Lets a later LerpSpeed start a new coroutine after the component is disabled.
            _lerpingSpeed = null;
        }


        public IEnumerator LerpingSpeed()
        {
            // Each frame closes deltaTime*3 of the gap until within 0.01. From 0 towards 6 at 0.02
            // s, the first step reaches 0.36.
            while (Mathf.Abs(_agent.speed - _targetSpeed) > 0.01)
            {
                _animator.SetFloat("Speed", CalculateAnimatorSpeed(_agent.speed));
                _agent.speed = Mathf.Lerp(_agent.speed, _targetSpeed, Time.deltaTime * 3);
                yield return null;
            }

            _lerpingSpeed = null;
        }


        /// <summary>
        /// Sets the speed instantly and stops any easing, without updating the animator.
        /// </summary>
        public void SetSpeed(float targetSpeed)
        {
            _targetSpeed = targetSpeed;
            _agent.speed = targetSpeed;
            if (_lerpingSpeed != null)
            {
                StopCoroutine(_lerpingSpeed);
                _lerpingSpeed = null;
            }
        }

        public void LerpSpeed(float targetSpeed)
        {
            // StartCoroutine needs an active object, so the request is dropped while inactive.
            if (!gameObject.activeInHierarchy)
            {
                Debug.Log("Cant Start Coroutine");
                return;
            }

            _targetSpeed = targetSpeed;
            // The target is stored first, so a running coroutine picks it up even when this call
            // returns early.
            if (Mathf.Abs(_agent.speed - targetSpeed) < 0.1) return;

            // Only one coroutine runs; a new target redirects the existing one.
            if (_lerpingSpeed == null)
            {
                _lerpingSpeed = LerpingSpeed();
                StartCoroutine(_lerpingSpeed);
            }
        }

        public void Slow(float factor)
        {
            // Cuts the speed by factor and then eases back; speed 4 with factor 0.5 drops to 2 and
            // returns to 4.
            var newSpeed = _agent.speed;
            _agent.speed *= factor;

            LerpSpeed(newSpeed);
        }
    }
}
