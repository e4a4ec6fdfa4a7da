/*
 * Singleton crosshair that takes its sprite from the equipped weapon's attack type and its colour
 * from the highest active state flag. When aimed at a world point, it stays within the central
 * area of the screen, and it supplies a camera ray through its image for attacks. States are
 * stored as bits in byteState, so separate sources can set or clear flags independently and the
 * highest enum value wins. While enabled, it listens to player start and weapon equip events.
 */
using System;
using System.Collections;
using System.Linq;
using GALMEZA.Game.DataBase;
using GALMEZA.Game.Enums;
using GALMEZA.Game.Person.Attack;
using GALMEZA.Game.Person.Equip;
using static GALMEZA.Portable.Extensions;
using GALMEZA.Portable.Singletons;
using UnityEngine;
using UnityEngine.UI;

namespace GALMEZA.Game.CrossHair
{
    public class CrossHairUIController : SingletonMonoBehaviour<CrossHairUIController>
    {
        /// <summary>
        /// Order matters: a higher value takes priority in UpdateState.
        /// </summary>
        public enum CrossHairState
        {
            Empty,
            CanAim,
            CanAttack,
            Peace
        }

        [Serializable]
        public class PairSpriteAttackType
        {
            public Sprite sprite;
            public AttackType AttackType;
        }

        public Sprite DefaultCrossHair;

        public PairSpriteAttackType[] arrayAttackTypes;
        [SerializeField]
        private Color peaceColor = Color.green + Color.gray;
        private CrossHairState _currentState;
        public CrossHairState CurrentState => _currentState;

        /// <summary>
        /// Bit n set means state n is active, e.g. 6 (binary 0110) holds CanAim and CanAttack.
        /// </summary>
        public int byteState = 0;
        [SerializeField]
        private Color def;
        [SerializeField]
        private Color canAttack;
        [SerializeField]
        private Image _image;

        [SerializeField]
        private Image _damageIndicator;
        [SerializeField]
        private Transform root;

        private Ray _cachedAttackRay;

        private Vector3 clampedPos;

        public void AddState(CrossHairState ch, bool isAdd = true)
        {
            // The flag value is 2 to the power of the state number: Empty 1, CanAim 2, CanAttack
            // 4, Peace 8.
            byte delta = (byte) Mathf.Pow(2, (int) ch);

            if (isAdd)
            {
                byteState |= delta;
            }
            else
            {
                // Clearing removes only this state's bit and leaves the others as they were.
                byteState &= ~delta;
            }
            
            UpdateState();
        }

        private void UpdateState()
        {
            CrossHairState result = CrossHairState.Empty;

            // Scans the int's bits from highest to lowest and takes the first set one; with 6
            // stored, bit 2 wins and the state is CanAttack, while no bits set gives Empty.
            BitArray bits = new BitArray(BitConverter.GetBytes(byteState));

            for (int i = bits.Length-1; i >= 0 ; i--)
            {
                if (bits[i])
                {
                    result = (CrossHairState) i;
                    break;
                }
            }

            // Colours change only when the winning state changes; Empty and CanAim share the
            // default look.
            if (result != _currentState)
            {
                _currentState = result;
                switch (_currentState)
                {
                    case CrossHairState.Empty:
                    case CrossHairState.CanAim:
                        _image.color = def;
                        _damageIndicator.color = Color.white;
                        break;
                    case CrossHairState.CanAttack:
                        _image.color = canAttack;
                        _damageIndicator.color = canAttack;
                        break;
                    case CrossHairState.Peace:
                        _image.color = peaceColor;
                        _damageIndicator.color = peaceColor;
                        break;
                }
            }
        }

        /// <summary>
        /// Shows the sprite for the currently equipped weapon and hides the damage indicator.
        /// </summary>
        public void Initialize()
        {
            this.ChangeCrossHair(PlayerAttack.Instance.EquipedWeapon);
            _damageIndicator.enabled = false;
        }
        
        public void OnEnable()
        {
            // After subscribing, it syncs to any weapon already equipped and recentres, so the
            // correct sprite shows without waiting for an event.
            GALMEZA.Game.Person.PlayerStats.OnPlayerStart += UpdateIndicator;
            PlayerEquipManager.OnWeaponEquiped += ChangeCrossHair;
            UpdateIndicator();
            Clear();
        }

        public void OnDisable()
        {
            PlayerEquipManager.OnWeaponEquiped -= ChangeCrossHair;
            GALMEZA.Game.Person.PlayerStats.OnPlayerStart -= UpdateIndicator;
        }

        private void UpdateIndicator()
        {
            if (!PlayerEquipManager.Instance)
            {
				return;
            }
            // Picks the first equipped item in the weapon slot; if it is not a Weapon, the cast
            // yields null and the default sprite is used.
            IEquipable itemRecord = PlayerEquipManager.Instance.EquipedItems.Keys.FirstOrDefault(x =>
        x.EquipReference == EquipReference.Weapon);
            if (itemRecord != null)
            {
                ChangeCrossHair(itemRecord as Weapon);
            }
            
        }
        public void ChangeCrossHair(Weapon weapon)
        {
            // Each sprite change first repositions the crosshair through UpdateTarget with the
            // world point (1,1,1).
            UpdateTarget(Vector3.one);
            
            if (weapon == null)
            {
                _image.sprite = DefaultCrossHair;
                return;
            }

            // A weapon whose attack type has no pair falls back to DefaultCrossHair.
            PairSpriteAttackType pair = arrayAttackTypes.FirstOrDefault(x => x.AttackType == weapon.AttackType);
            _image.sprite = pair == null ? DefaultCrossHair : pair.sprite;
        }

        /// <summary>
        /// Builds a ray from the main camera through the image's screen position and caches it;
        /// without a main camera it returns the last cached ray and logs an error if that ray's
        /// origin is still zero.
        /// </summary>
        public Ray attackRay
        {
            get
            {
                if (!Camera.main)
                {
                    if (_cachedAttackRay.origin == Vector3.zero)
                    {
                        Debug.LogError("[CrossHair] : Ray Not Found!");
                    }
                    return _cachedAttackRay;
                }
                return _cachedAttackRay = Camera.main.ScreenPointToRay(_image.transform.position);
            }
        }
        /// <summary>
        /// Projects the world point into screen space and clamps it to the middle 60% of each axis,
        /// keeping depth; e.g. at 1920 wide, x 100 becomes 384.
        /// </summary>
        public void UpdateTarget(Vector3 position)
        {
            root.position = Camera.main.WorldToScreenPoint(position);

            clampedPos.x = Mathf.Clamp(root.position.x, .2f * Screen.width, .8f * Screen.width);
            clampedPos.y = Mathf.Clamp(root.position.y, .2f * Screen.height, .8f * Screen.height);
            clampedPos.z = root.position.z;
            
            root.position = clampedPos;
        }

        /// <summary>
        /// Recentres by zeroing the local position rather than using screen coordinates.
        /// </summary>
        public void Clear()
        {
            root.localPosition = Vector3.zero;
        }
    }
}
