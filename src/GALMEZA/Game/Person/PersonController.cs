/*
 * The character controller of the player and of humanoid NPCs. Move walks the body by its input,
 * relative to the body's facing, at the pace of the move state, through its CharacterController
 * (Cc), with gravity and jumps from the ground; swimming (Swim state) and flying move along the look
 * without gravity. LookDelta turns the look (_targetManager): while moving.EnableAdditiveRotate the
 * yaw turns the body, the pitch stays on the look. LookAt turns toward a point, MoveTo heads along
 * a world-space velocity (an NPC's navigation agent's). After each frame the first-person camera
 * follows the look and Swiming reports the camera going under or over the water.
 */
using GALMEZA.Game.AI;
using GALMEZA.Patterns;
using UnityEngine;

namespace GALMEZA.Game.Person
{
    public class PersonController : MoveController
    {
        public Animator _animator;
        public CharacterController Cc;
        public FirstPersonCamera _firstPersonCamera = new FirstPersonCamera();
        public LookTargetManager _targetManager = new LookTargetManager();
        public Swiming _swiming = new Swiming();
        public AimIK aimIk = new AimIK();
        public FlyingModule flying = new FlyingModule();
        public MovingModule moving = new MovingModule();
        public bool DoHandsIk = true;
        public bool DoLookIk = true;

        private float _verticalSpeed;

        private void Awake()
        {
            if (!_animator)
            {
                _animator = GetComponentInChildren<Animator>();
            }

            if (!Cc)
            {
                Cc = GetComponent<CharacterController>();
            }

            _targetManager.Init(transform);
        }

        public override void Move(float _horizontalInput, float _verticalInput, PersonInput.PersonMoveState state)
        {
            _swiming.Enabled = state == PersonInput.PersonMoveState.Swim;

            var input = Vector3.ClampMagnitude(new Vector3(_horizontalInput, 0, _verticalInput), 1);
            var speed = moving.SpeedFor(state) * input.magnitude;

            if (Cc && Cc.enabled)
            {
                Vector3 motion;
                if (_swiming.Enabled || flying.Enabled)
                {
                    _verticalSpeed = 0;
                    motion = _targetManager.Rotation * input * moving.SpeedFor(state);
                }
                else
                {
                    motion = Quaternion.Euler(0, transform.eulerAngles.y, 0) * input * moving.SpeedFor(state);
                    if (Cc.isGrounded)
                    {
                        _verticalSpeed = state == PersonInput.PersonMoveState.Jump ? moving.JumpSpeed : 0;
                    }

                    _verticalSpeed += Physics.gravity.y * Time.deltaTime;
                    motion.y = _verticalSpeed;
                }

                Cc.Move(motion * Time.deltaTime);
            }
            else
            {
                _verticalSpeed = 0;
            }

            if (_animator)
            {
                _animator.SetFloat("Speed", speed.Percents(0, moving.WalkSpeed) + speed.Percents(moving.WalkSpeed, moving.RunSpeed));
            }
        }

        /// <summary>
        /// Heads along a world-space velocity at the running pace (AIPersonInput passes its
        /// navigation agent's desired velocity).
        /// </summary>
        public override void MoveTo(Vector3 worldVelocity)
        {
            var local = Quaternion.Inverse(Quaternion.Euler(0, transform.eulerAngles.y, 0)) * worldVelocity;
            var pace = moving.RunSpeed > 0 ? moving.RunSpeed : 1;
            Move(local.x / pace, local.z / pace, PersonInput.PersonMoveState.Run);
        }

        public override void LookDelta(float _horizontalInput, float _verticalInput)
        {
            _targetManager.Rotate(_horizontalInput, -_verticalInput);
            TurnBody();
        }

        public override void LookAt(Vector3 position)
        {
            _targetManager.LookAt(position, Time.deltaTime * moving.TurnSpeed);
            TurnBody();
        }

        // Hands the look's yaw to the body while the body turns with the look.
        private void TurnBody()
        {
            if (!moving.EnableAdditiveRotate)
            {
                return;
            }

            transform.rotation = Quaternion.Euler(0, transform.eulerAngles.y + _targetManager._targetRotation.y, 0);
            _targetManager._targetRotation.y = 0;
            _targetManager.Apply();
        }

        private void LateUpdate()
        {
            _targetManager.Apply();

            if (_firstPersonCamera != null && _firstPersonCamera.Camera)
            {
                _firstPersonCamera.UpdateCamera();
                _swiming.UpdateUnderwater(_firstPersonCamera.Camera.transform.position.y);
            }
        }
    }
}
