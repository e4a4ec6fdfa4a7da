/*
 * Boat that the player pushes by tapping and that an agent can also move along the boating
 * NavMesh. Each frame, Update pulls the boat's height toward zero, decays its speed and applies
 * force while the speed is noticeable. DetectColliders then records whether the player is within 2
 * units of the deck, parents the player to the boat and raises OnSetActive. Push adds speed whose
 * sign depends on whether the player faces along or against the boat, and takes a target yaw from
 * the player's target root. Use, possible only while nobody is near, places the player on the deck
 * and loads the GlobalMap scene.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GALMEZA.Game.Boating.GlobalMap;
using GALMEZA.Game.Person;
using GALMEZA.Game.Tips;
using GALMEZA.Game.UI;
using GALMEZA.Portable.Singletons;
using UnityEngine;
using UnityEngine.AI;

namespace GALMEZA.Game.Interact
{
    [RequireComponent(typeof(Rigidbody))]
    public class BoatController : InteractableBase
    {
        public override bool IsActive
        {
            get
            {
                // Counts non-null entries, so the boat is offered as an interactable only while
                // nobody is near the deck.
                return _nearTransforms.Count(x => x != null) <= 0;
            }
        }

        public override IconPath IconName
        {
            get
            {
                return IconPath.BoatIcon;
            }
        }

        public static event Action<BoatController, bool> OnSetActive;

        public override void Use()
        {
            // Places the player one collider height above the boat's origin, the same deck point
            // DetectColliders measures from.
            PersonInput.Instance.transform.position = transform.position + transform.up * _boxCollider.size.y;
            
            TipsManager.Instance.AddTip("Tap the screen to move.", 3f,0);

            StartCoroutine(GALMEZA.Reusable.SceneLoader.SceneLoader.Loading("GlobalMap", () =>
            {
                GameUIManager.Instance.SetActiveController<GlobalMapUIController>(true);
            }));
        }


        /// <summary>
        /// The quaternion (0,1,0,0) is a 180° turn about the up axis. Push uses it to face
        /// backwards when speed is negative.
        /// </summary>
        public static readonly Quaternion BackQuaternion = new Quaternion(0, 1, 0, 0);

        private Rigidbody _rigidbody;

        public Rigidbody BoatRigidbody
        {
            get
            {
                if (!_rigidbody)
                {
                    _rigidbody = GetComponent<Rigidbody>();
                }
                return _rigidbody;
            }
        }

        [SpaceAttribute(10f)]
        public GALMEZA.Reusable.RangedFloatValue _durability = new GALMEZA.Reusable.RangedFloatValue(0.0f, 100.0f, 100.0f);

        public float PushPower = 5f;

        [Range(0, 1)]
        public float BrakingFactor = 1;

        [Range(0,1)]
        public float AngularFactor = .3f;


        [SerializeField]
        BoxCollider _boxCollider;

        Quaternion _targetRotation;

        float _currentSpeed;

        /// <summary>
        /// Scales turning speed. The turn rate also grows with the absolute value of _currentSpeed.
        /// </summary>
        const float ROTATION_FACTOR = 0.3f;

        [SerializeField]
        List<Transform> _nearTransforms = new List<Transform>();

        /// <summary>
        /// DetectColliders sets slot 0 to the player or null on every frame.
        /// </summary>
        [SerializeField]
        Transform[] _nearTransformsDirty = new Transform[1];

        Collider[] _nearColliders = new Collider[3];

        public int LayerToCast = 30;

        Vector3 _lastFramePosition;


        void OnEnable()
        {
            NavMeshHit closestHit;
            // Searches the boating NavMesh area within 10 units. On a hit, the agent is enabled
            // and warped there so that it starts on the mesh.
            bool hasHit = NavMesh.SamplePosition(transform.position, out closestHit, 10f, 1 << (int)Layers.NavMeshLayers.Boating);
            if (hasHit)
            {
                SetActiveAgent(true);
                _agent.Warp(closestHit.position);
            }

            // Every click calls Push, which ignores the click unless the player is in
            // _nearTransforms.
            UserControl.OnClicked += Push;
        }



        void OnDisable()
        {
            UserControl.OnClicked -= Push;
        }


        void Push(Vector3 vector)
        {
            if (!_nearTransforms.Contains(PersonInput.Instance.transform)) return;

            // Speed accumulates. Two taps from rest while facing forward give 10, less the decay
            // applied between them.
            _currentSpeed += PushPower * DetectDirection(PersonInput.Instance.transform);


            // Moving forward aims the boat where the player's target root points, and moving
            // backward aims it the opposite way. Only the yaw is then kept, so the boat stays
            // level.
            _targetRotation = _currentSpeed > 0 ? PersonInput.Instance._controller._targetManager._targetRoot.rotation : PersonInput.Instance._controller._targetManager._targetRoot.rotation * BackQuaternion;

            _targetRotation = Quaternion.Euler(0f, _targetRotation.eulerAngles.y, 0f);
        }


        float DetectDirection(Transform moverTransform)
        {
            // For unit forwards pointing the same way, the difference has length 0 and the sum
            // length 4, giving +1. Opposite forwards give -1. Perpendicular forwards give 2 and 2,
            // and Unity's Mathf.Sign(0) returns 1.
            float distance1 = (moverTransform.forward - transform.forward).sqrMagnitude;
            float distance2 = (moverTransform.forward + transform.forward).sqrMagnitude;

            return Mathf.Sign(distance2 - distance1);
        }

        void DetectColliders()
        {
            float distanceToPlayer = (PersonInput.Instance.transform.position -
                (transform.position + transform.up * _boxCollider.size.y)).magnitude;

            if (distanceToPlayer < 2f)
            {
                _nearTransformsDirty[0] = PersonInput.Instance.transform;
            }
            else
            {
                _nearTransformsDirty[0] = null;
            }

            // The index advances only when an entry stays, because Remove shifts later items down.
            // A departing transform is unparented before it is removed.
            for (int i = 0; i < _nearTransforms.Count; )
            {
                Transform nearTransform = _nearTransforms[i];

                if (_nearTransformsDirty.Contains(nearTransform))
                {
                    i++;
                    continue;
                }

                nearTransform.SetParent(null);
                _nearTransforms.Remove(nearTransform);
            }


            // A transform already in the list is parented to the boat. A new one is only added
            // this frame, so parenting begins on the next frame.
            foreach (var _nearTransform in _nearTransformsDirty)
            {
                if (_nearTransform == null) continue;

                if (_nearTransforms.Contains(_nearTransform))
                {
                    _nearTransform.SetParent(transform);
                }
                else
                {
                    _nearTransforms.Add(_nearTransform);
                }
            }

            // Listeners receive true while someone is aboard, and the agent is enabled in that
            // same case.
            if (OnSetActive != null) OnSetActive(this, !IsActive);


            SetActiveAgent(!IsActive);

        }


        void Update()
        {
            // Moves y toward zero by y times deltaTime. At y 1 and deltaTime 0.02, the boat drops
            // 0.02 this frame.
            transform.position -= Vector3.up * transform.position.y * Time.deltaTime;


            // Lerping toward zero by deltaTime decays the speed: at 60 fps each frame keeps about
            // 98% of it. Below 0.03, no force is applied.
            _currentSpeed = Mathf.Lerp(_currentSpeed, 0f, Time.deltaTime);

            if (Mathf.Abs(_currentSpeed) > 0.03f)
            {
                RigidbodyMove();
            }

            // Baseline for the displacement that Move and Sync add to carried transforms.
            _lastFramePosition = transform.position;
            DetectColliders();
        }

        /// <summary>
        /// Parents the mover, turns the boat toward the target and moves the rigidbody forward by
        /// the current speed. The mover is shifted by the boat's displacement only while the player
        /// is aboard.
        /// </summary>
        void Move(Transform moverTransform)
        {
            moverTransform.SetParent(transform);

            Vector3 delta = transform.position - _lastFramePosition;


            transform.rotation = Quaternion.Lerp(transform.rotation, _targetRotation, Time.deltaTime * Mathf.Abs(_currentSpeed) * ROTATION_FACTOR);

            if (_nearTransforms.Contains(PersonInput.Instance.transform))
            {
                moverTransform.position += delta;
            }

            BoatRigidbody.MovePosition(transform.position + transform.forward * Time.deltaTime * _currentSpeed * BrakingFactor);

            
        }


        void RigidbodyMove()
        {
            // The agent is switched off, with its path cleared if it is on the mesh, before
            // physics force is applied, so both never drive the boat in the same step.
            SetActiveAgent(false);

            transform.rotation = Quaternion.Lerp(transform.rotation, _targetRotation, Time.deltaTime * Mathf.Abs(_currentSpeed) * ROTATION_FACTOR);
            // VelocityChange ignores mass. Each frame adds speed × deltaTime × BrakingFactor along
            // the boat's facing.
            BoatRigidbody.AddForce(transform.forward * Time.deltaTime * _currentSpeed * BrakingFactor, ForceMode.VelocityChange);
        }


        public void NavMeshMove(Vector3 velocity)
        {
            // The agent is turned on before the external velocity is applied.
            SetActiveAgent(true);
            BoatRigidbody.AddForce(velocity * Time.deltaTime, ForceMode.VelocityChange);
        }


        public void NavMeshMovePosition(Vector3 position)
        {
            SetActiveAgent(true);
            transform.position = position;
        }


        public int syncTimes = 0;
        public const int SyncTimes = 3;

        public void Sync()
        {
            Debug.Log($"_syncTransforms: " + _syncTransforms.Length);

            foreach (var _syncTransform in _syncTransforms)
            {
                // Each transform is parented to the boat while the boat rotates, then returned to
                // its old parent. It is shifted by the frame displacement only while the player is
                // aboard.
                var parent = _syncTransform.parent;

                _syncTransform.SetParent(transform);

                Vector3 delta = transform.position - _lastFramePosition;


                transform.rotation = Quaternion.Lerp(transform.rotation, _targetRotation, Time.deltaTime * Mathf.Abs(_currentSpeed) * ROTATION_FACTOR);

                _syncTransform.SetParent(parent);

                if (_nearTransforms.Contains(PersonInput.Instance.transform))
                {
                    _syncTransform.position += delta;
                }
            }
            // On the fourth consecutive call with nobody near, _syncTransforms takes a copy of
            // _nearTransforms and the counter resets. Any call with someone near resets the
            // counter too.
            if (_nearTransforms.Count == 0)
            {
                if (syncTimes < SyncTimes)
                {
                    syncTimes++;
                }
                else
                {
                    _syncTransforms = _nearTransforms.ToArray();
                    syncTimes = 0;
                }
            }
            else
            {
                syncTimes = 0;
            }
            Debug.Log($"{syncTimes} _syncTransforms Past: " + _syncTransforms.Length);
        }

        private void OnDrawGizmos()
        {
            // Editor gizmo: a box half the collider's size, raised by a tenth of the collider
            // height.
            Gizmos.DrawWireCube(
                   transform.position + _boxCollider.center + transform.up * _boxCollider.size.y / 10,
                   _boxCollider.size / 2);
        }

        [HeaderAttribute("AutoPath")]
        [SerializeField]
        public NavMeshAgent _agent;

        [SerializeField]
        Transform[] _syncTransforms = new Transform[0];


        [SerializeField]
        private int navLayerShift = 3;


        public void SetActiveAgent(bool state)
        {
            // The path is cleared only while the agent is on a NavMesh. The enabled flag is then
            // set in either case.
            if (state == false && _agent.isOnNavMesh)
            {
                _agent.ResetPath();
            }
            _agent.enabled = state;
        }

    }
}
