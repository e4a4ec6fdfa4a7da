/*
 * Holds the player's stamina between 0 and 100, starting full. Attacks spend it through
 * TryStaminaDrow, swimming drains it steadily, and after a pause since the last spend it refills;
 * each change reports the new percentage.
 */
using System;
using UnityEngine;
using UnityEngine.Events;

namespace GALMEZA.Game.Person
{
    [Serializable]
    public class PlayerStaminaManager : MonoBehaviour
    {
        [SerializeField]
        private Reusable.RangedFloatValue _stamina = new Reusable.RangedFloatValue(0, 100, 100);
        public float drowFactor = 1.5f;
        public float refillFactor = 10;
        float _refilTimer = float.MinValue;
        [SerializeField] float _refillTime = 1;

        public static event Action<float> OnStaminaPercentsChange;
        public static event Action OnStaminaDrowFailed;

        /// <summary>
        /// Refuses and raises OnStaminaDrowFailed when current stamina is below the cost, and
        /// nothing is spent then.
        /// </summary>
        public bool TryStaminaDrow(float value)
        {
            if (_stamina.CurrentValue < value)
            {
                OnStaminaDrowFailed?.Invoke();
                return false;
            }
                DrowStamina(value);
            return true;
        }
        public void DrowStamina(float value)
        {
            // Any spend restarts the refill delay.
            _refilTimer = Time.time;
            _stamina.CurrentValue -= value;
            OnStaminaPercentsChange?.Invoke(_stamina.Percents);
        }

        public bool IsStaminaDrowing()
        {
            if (PersonInput.Instance.ForceState == PersonInput.PersonMoveState.Swim)
                return true;
            return false;
        }

        public bool CanDrow(DataBase.Weapon weapon)
        {
            // The threshold 7 matches the stamina cost that Attack draws.
            return _stamina.CurrentValue >= 7;
        }

        /// <summary>
        /// Rates are scaled by Time.deltaTime, so they are per second when called each frame.
        /// Swimming drains drowFactor per second with no refill; otherwise refill starts
        /// _refillTime seconds after the last spend, and at 10 per second it goes from 0 to 100 in
        /// 10 seconds.
        /// </summary>
        public void UpdateStamina()
        {
            if (IsStaminaDrowing())
            {
                DrowStamina(drowFactor * Time.deltaTime);
                return;
            }
            if (_refilTimer + _refillTime < Time.time && _stamina.CurrentValue != _stamina.MaxValue)
            {
                _stamina.CurrentValue += Time.deltaTime * refillFactor;
                OnStaminaPercentsChange?.Invoke(_stamina.Percents);
            }
        }
    }
}
