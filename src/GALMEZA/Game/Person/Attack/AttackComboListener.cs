/*
 * Runs a combo attack through Animator parameters and animation events. InitializeAttack sets
 * IsAttack to true and Combo to 0. Animation events then forward OnAttackBegin, OnAttackPeak and
 * OnAttackEnd to the weapon passed to SetWeapon. Between OnComboStart and OnComboEnd the class
 * listens to UserControl.OnClicked, and one click that can draw 7 stamina raises Combo and pushes
 * it to the Animator. Entering the default attack state clears IsAttack through Revert.
 */
using GALMEZA.Game.DataBase;
using GALMEZA.Game.Person.Equip;
using GALMEZA.Game.Tips;
using GALMEZA.Patterns;
using GALMEZA.Portable.Singletons;
using UnityEngine;
using UnityEngine.Serialization;

namespace GALMEZA.Game.Person.Attack
{
    [RequireComponent(typeof(PlayerAttack))]
    public class AttackComboListener : MonoBehaviour
    {
        public PlayerAttack _playerAttack;
        public PlayerStaminaManager _staminaManager;
        
        /// <summary>
        /// Null until SetWeapon is called; the three attack event methods return early while it is
        /// null.
        /// </summary>
        private AttackWeapon _currentWeapon;

        /// <summary>
        /// Counts the combo steps accepted since the last OnAttackEnd, which is the only place it
        /// is reset to 0.
        /// </summary>
        public int Combo;
        
        private void Reset()
        {
            _playerAttack = GetComponent<PlayerAttack>();
            _staminaManager = GetComponent<PlayerStaminaManager>();
        }
        private void OnEnable()
        {
            AnimatorEvents.AttackAnimatorEvents.OnDefaultStateEnter += Revert;
        }

        private void OnDisable()
        {
            AnimatorEvents.AttackAnimatorEvents.OnDefaultStateEnter -= Revert;
            // Also unsubscribed here so that disabling during an open combo window does not leave
            // the static event pointing at this instance.
            UserControl.OnClicked -= AttackComboListen;
        }

        public void Revert()
        {
            if (_playerAttack) _playerAttack.Animator.SetBool("IsAttack",false);
        }

        public void SetWeapon(AttackWeapon attackWeapon)
        {
            _currentWeapon = attackWeapon;
        }

        public void InitializeAttack()
        {
            _playerAttack.Animator.SetBool("IsAttack", true);
            _playerAttack.Animator.SetInteger("Combo", 0);
        }

        /// <summary>
        /// Animation Event
        /// </summary>
        public void OnAttackBegin()
        {
            if (!_currentWeapon) return;
            
            _currentWeapon.OnBegin();
        }

        /// <summary>
        /// Animation Event
        /// </summary>
        public void OnAttackPeak()
        {
            if (!_currentWeapon) return;
            
            // A peak event fired while the attack layer is blending between states is ignored, so
            // it does not reach the weapon.
            if (_playerAttack.Animator.IsInTransition(Constants.AnimatorLayers.ATTACK_LAYER))
            {
                Debug.Log("[AttackCombo]  IsInTransition");
                return;
            }
            
            Debug.Log("[AttackCombo] OnAttackPeak");

            // The weapon aims with the crosshair's ray, not with anything on this object.
            _currentWeapon.OnPeak(SingletonMonoBehaviour<CrossHair.CrossHairUIController>.Instance.attackRay);
        }
        
        /// <summary>
        /// Animation Event
        /// </summary>
        public void OnAttackEnd()
        {
            if (!_currentWeapon) return;
            
            _currentWeapon.OnEnd();
            _playerAttack.Animator.SetBool("IsAttack", false);
            _playerAttack.Animator.SetInteger("Combo", 0);
            // Both the Animator parameter and the local counter are reset, so the next combo
            // counts up from 1 again.
            Combo = 0;
        }


        /// <summary>
        /// Animation Event
        /// </summary>
        public void OnComboStart()
        {
            UserControl.OnClicked += AttackComboListen;
        }

        /// <summary>
        /// Animation Event
        /// </summary>
        public void OnComboEnd()
        {
            UserControl.OnClicked -= AttackComboListen;
        }

        /// <summary>
        /// Event Listener
        /// </summary>
        /// <param name="mousePosition"></param>
        public void AttackComboListen(Vector3 mousePosition)
        {
            // The handler unsubscribes first, so it accepts one click per window. For example, two
            // clicks in the same window raise Combo only once, from 0 to 1.
            UserControl.OnClicked -= AttackComboListen;
            
            // If there is no stamina manager or TryStaminaDrow(7) fails, the click is still used
            // up and Combo does not change.
            if (_staminaManager && _staminaManager.TryStaminaDrow(7))
            {
                Combo++;
                _playerAttack.Animator.SetInteger("Combo", Combo);
            }
        }
    }
}
