/*
 * Reads player input every LateUpdate and feeds it to PersonController. Movement axes are doubled
 * and clamped, and look deltas are scaled by sensitivity and frame time. The movement state passed
 * to Move is ForceState when it is not None, otherwise _moveState. The run and crouch buttons
 * change _moveState, while jumping and the camera-below-water check change ForceState. It also
 * saves and restores position and rotation through SaveController, turns hand and look IK off
 * while the inventory is open, and disables the controller's Cc component while loading.
 */
using CnControls;
using GALMEZA.Game.Fishing;
using GALMEZA.Game.SaveLoadModule;
using GALMEZA.Game.SeamlessWorld;
using GALMEZA.Game.UI;
using GALMEZA.Portable.Singletons;
using UnityEngine;

namespace GALMEZA.Game.Person
{
    public class PersonInput : SingletonMonoBehaviour<PersonInput>, ISaveObject
    {
        /// <summary>
        /// Order matters because the code compares states numerically, for example ForceState &lt;=
        /// Jump in ListenJumpState and ForceState &gt; Crouch in LateUpdate.
        /// </summary>
        public enum PersonMoveState {
            None        = -10,
            Dead        = -3,
            Lay         = -2,
            Crouch      = -1,
            Walk        = 0,
            Run         = 1,
            Jump        = 2,
            Swim        = 3
        }
    
        [SerializeField]
        public  PersonController _controller;
        [SerializeField]
        public PersonMoveState _moveState;
        public float AdditiveSensitivity;
        [Header("Look")]
        public string LookAxisX = "Screen Touch X";
        public string LookAxisY = "Screen Touch Y";
        public Vector3 Look = Vector3.zero;
        [SerializeField]
        public PersonMoveState _forceState = PersonMoveState.None;
        public float BaseSensitivity = 0.1f;
        /// <summary>
        /// Example: BaseSensitivity 0.1 plus a setting of 0.4 gives 0.5.
        /// </summary>
        public float LookSensitivity => BaseSensitivity + AdditiveSensitivity;
        public float HorizontalInput { get; private set; }
        public float VerticalInput { get; private set; }
        
        [SerializeField]
        public PersonMoveState ForceState
        {
            get => _forceState;
            set => _forceState = value;
        }

        [ContextMenu("Init")]
        private void Reset()
        {
            _controller = GetComponent<PersonController>();
        }

        public void OnEnable()
        {
            LocationManager_v2.OnLoadingStateChanged += FallDefence;
            PlayerControllsUIController.OnSetRun += ListenRunState;
            PlayerControllsUIController.OnSetCrouch += ListenCrouchState;
            PlayerControllsUIController.OnJump += ListenJumpState;
            SaveController.OnLoad += OnLoadHandler;
            SaveController.OnSave += OnSaveHandler;
            SettingsController.OnSensitivityChange += ChangeSensitivity;
            
            // The current setting is read on enable because OnSensitivityChange only reports later
            // changes.
            if (AutoSingletonMonoBehaviour<SettingsController>.HasInstance)
                AdditiveSensitivity = AutoSingletonMonoBehaviour<SettingsController>.Instance.SettingsCurrent.Sensitivity;

            PlayerCanvasUIController.OnActivateInventory += SetActiveHandsIk;
        }


        public void OnDisable()
        {
            LocationManager_v2.OnLoadingStateChanged -= FallDefence;
            PlayerControllsUIController.OnSetRun -= ListenRunState;
            PlayerControllsUIController.OnSetCrouch -= ListenCrouchState;
            PlayerControllsUIController.OnJump -= ListenJumpState;
            SaveController.OnLoad -= OnLoadHandler;
            SaveController.OnSave -= OnSaveHandler;
            SettingsController.OnSensitivityChange -= ChangeSensitivity;
            PlayerCanvasUIController.OnActivateInventory -= SetActiveHandsIk;
        }

        public void SetActiveHandsIk(bool state)
        {
            // Opening the inventory (state true) turns both IK options off, and closing it turns
            // them back on.
            _controller.DoHandsIk = !state;
            _controller.DoLookIk = !state;
        }
        
        private void FallDefence(bool state)
        {
            // The character controller component is off while the loading state is true and back
            // on when it turns false.
            _controller.Cc.enabled = !state;
        }

        public void ChangeSensitivity(float f)
        {
            AdditiveSensitivity = f;
        }

        private void ListenRunState(bool state)
        {
            // Leaving crouch first also sets invisibility to 0 and turns off the stealth volume
            // before the state changes to run or walk.
            if (_moveState == PersonMoveState.Crouch)
            {
                ListenCrouchState(false);
            }
            
            // States other than Walk, Run and Crouch, such as Dead, Lay, Jump or Swim, leave
            // _moveState unchanged.
            if (_moveState == PersonMoveState.Walk ||
                _moveState == PersonMoveState.Run ||
                _moveState == PersonMoveState.Crouch)
            {
                _moveState = state ? PersonMoveState.Run : PersonMoveState.Walk;    
            }
        }

        private void ListenCrouchState(bool state)
        {
            if (PlayerStats.Instance)
            {
                // Invisibility is 1 while crouching and 0 otherwise.
                PlayerStats.Instance.Invisibility = state ? 1 : 0;
            }

            PostProcessManager.Instance._stealthVolume.enabled = state;
          
            if (_moveState == PersonMoveState.Walk ||
                _moveState == PersonMoveState.Run ||
                _moveState == PersonMoveState.Crouch)
            {
                _moveState = state ? PersonMoveState.Crouch : PersonMoveState.Walk;
            }
        }
        
        private void ListenJumpState(bool state)
        {
            // Swim is the only value above Jump, so jump input is ignored while swimming.
            // Releasing the button resets ForceState to None only if it was Jump, so other force
            // states stay.
            if (ForceState <= PersonMoveState.Jump)
            {
                if (state)
                {
                    ForceState = PersonMoveState.Jump;
                }
                else if(ForceState == PersonMoveState.Jump)
                {
                    ForceState = PersonMoveState.None;
                }
            }
        }
        
        public void OnSaveHandler(int id)
        {
            // Both values are stored as Vector3.ToString text and parsed back by
            // Patterns.Base.ToVector on load.
            SaveController.WriteKey("PlayerPosition", transform.position.ToString(), id);
            SaveController.WriteKey("PlayerRotation", transform.eulerAngles.ToString(), id);
        }
        public void OnLoadHandler(int id)
        {
            if (SaveController.HasKey("PlayerPosition", id))
            {
                var position = Patterns.Base.ToVector(SaveController.GetKey<string>("PlayerPosition", id));

                // A zero vector is treated as missing, so a saved position exactly at the origin
                // is not restored.
                if (position != Vector3.zero)
                {
                    transform.position = position;
                }
            }
            
            if (SaveController.HasKey("PlayerRotation", id))
            {
                var rotation = Patterns.Base.ToVector(SaveController.GetKey<string>("PlayerRotation", id));

                // The same rule applies here: a saved rotation of exactly zero on all axes is
                // skipped.
                if (rotation != Vector3.zero)
                {
                    transform.eulerAngles = rotation;
                }
            }
        }

        private void LateUpdate()
        {
            if (!_controller)
                return;
            
            {
                // Doubling and then clamping reaches full speed at half deflection. For example,
                // an axis value of 0.5 gives 1 and 0.3 gives 0.6.
                HorizontalInput = Mathf.Clamp(CnInputManager.GetAxis("Horizontal") * 2, -1, 1);
                VerticalInput = Mathf.Clamp(CnInputManager.GetAxis("Vertical") * 2, -1, 1);

                // X is scaled by 16 and Y by 9. Example: axis 1, sensitivity 0.5 and deltaTime
                // 0.02 give x 0.16 and y 0.09.
                Look.x = CnInputManager.GetAxis("Screen Touch X") * 16 * LookSensitivity * Time.deltaTime;
                Look.y = CnInputManager.GetAxis("Screen Touch Y") * 9 * LookSensitivity * Time.deltaTime;
                
                // The swim check runs only for None or states above Crouch, so Dead, Lay and
                // Crouch force states are never replaced by Swim.
                if ((int)ForceState > (int)PersonMoveState.Crouch || ForceState == PersonMoveState.None)
                {
                    // Example: with the camera below WaterLevel.y plus swimOffset, the state
                    // becomes Swim. Once the camera rises above it, Swim reverts to None, while
                    // Jump, Walk or Run force states are left as they are.
                    if (_controller._firstPersonCamera.Camera.transform.position.y <
                        _controller._swiming.WaterLevel.y + _controller._swiming.swimOffset)
                    {
                        ForceState = PersonMoveState.Swim;
                    } else if (ForceState == PersonMoveState.Swim)
                    {
                        ForceState = PersonMoveState.None;
                    }
                }
            }

                // The force state wins whenever it is set. Otherwise the button-driven _moveState
                // is used.
                _controller.Move(HorizontalInput, VerticalInput, ForceState != PersonMoveState.None ? ForceState : _moveState);
                _controller.LookDelta(Look.x, Look.y);
        }
    }
}
