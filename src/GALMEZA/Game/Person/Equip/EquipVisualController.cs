/*
 * Shows a model of the equipped weapon in the character's right hand and sets the Animator
 * parameters for it. EquipWeapon first returns any shown model to the SmartPool. For a null weapon
 * it then zeroes the animator parameters. Otherwise it removes a listed prefix from the weapon's
 * name, spawns "Items/<name>" from the pool, places the model in RightHand and writes the weapon's
 * attack type to the animator. Animator and _IkManager must be set, by Reset or in the inspector,
 * before EquipWeapon runs.
 */
using System.Linq;
using GALMEZA.Game.DataBase;
using GALMEZA.Patterns;
using GALMEZA.Portable.Pool;
using GALMEZA.Portable.Singletons;
using UnityEngine;

namespace GALMEZA.Game.Person.Equip
{
    public class EquipVisualController : MonoBehaviour
    {
    
        #region Fields
    
        public Transform RightHand;
        public Transform LeftHand;
        public Animator Animator;
        public HandsIKManager _IkManager;

        [Tooltip("Экипированное оружие")] [SerializeField]
        public GameObject _weaponEquiped;

        /// <summary>
        /// Checked in order, and the first entry found anywhere in the weapon name is used.
        /// Substring then drops that many leading characters, so "MakeshiftSword" becomes "Sword".
        /// </summary>
        public string[] tirs = new string[]
        {
            "Makeshift",
            "Skilful"
        };
        #endregion
        #region Methods
        #region API
        
        [ContextMenu("Init")]
        public void Reset()
        {
            // IK manager is looked up among the parent's children, so this object must have a
            // parent.
            Animator = gameObject.GetComponent<Animator>();
            _IkManager = transform.parent.GetComponentInChildren<HandsIKManager>();
        }

        public void EquipWeapon(Weapon weapon)
        {
            // Despawn runs before the null check, so passing null still empties the hand.
            if (_weaponEquiped)
            {
                AutoSingletonMonoBehaviour<SmartPool>.Instance.Despawn(_weaponEquiped);
            }

            if (weapon == null)
            {
                // With no weapon the IK pair is left unchanged, and only the animator is reset.
                Animator.SetFloat("AttackState", 0);
                Animator.SetInteger("AttackType", 0);
                Animator.SetInteger("EquipedHand",0);
                return;
            }

            _IkManager.SetActivePair(weapon);
            
            var name = string.Empty;

            foreach (var tir in tirs)
            {
                if (weapon.Name.Contains(tir))
                {
                    name = weapon.Name.Substring(tir.Length);
                    break;
                }
            }

            // Covers a name with no listed prefix, and a name that is nothing but the prefix.
            if (string.IsNullOrEmpty(name))
            {
                name = weapon.Name;
            }
            
            name = "Items/" + name;
            _weaponEquiped = AutoSingletonMonoBehaviour<SmartPool>.Instance.Spawn(name);
            // On a missing pool entry this returns before the animator writes, so the previous
            // attack parameters stay.
            if (!_weaponEquiped)
            {
                Debug.LogError($"There is No Weapon Model. Parsed Name: {name}. Balance Name:{weapon.Name}");
                return;
            }

            _weaponEquiped.transform.SetParent(RightHand);
            // Zeroed local transform puts the model on the hand's pivot at its own scale.
            _weaponEquiped.transform.localPosition = Vector3.zero;
            _weaponEquiped.transform.localScale = Vector3.one;
            _weaponEquiped.transform.localRotation = Quaternion.identity;
            _weaponEquiped.SetLayerRecursive(30);
            
            // The same enum value is written both as a float and as an int parameter.
            Animator.SetFloat("AttackState", (float)weapon.AttackType);
            Animator.SetInteger("AttackType", (int)weapon.AttackType);
            Animator.SetInteger("EquipedHand",1);
        }
        
        #endregion
        #endregion
    }
}
