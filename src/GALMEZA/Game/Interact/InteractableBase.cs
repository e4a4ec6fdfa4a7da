/*
 * Base component for things the player can interact with. Subclasses override IsActive, MenuName,
 * IconName, InteractTime and Use, while the base supplies outline highlighting through an
 * OutlineEffector. That effector is taken from the serialized field or looked up on the same
 * GameObject. A plain instance is never active, takes zero time and does nothing when used.
 */
namespace GALMEZA.Game.Interact {
    using GALMEZA.Game.Environment;
    using System;
    using UnityEngine;

    public class InteractableBase : MonoBehaviour, IInteractable, IComparable {
        [SerializeField] OutlineEffector _outlineEffector = null;
        /// <summary>
        /// The getter always returns false and the setter discards the value, so a plain base
        /// instance is skipped by every range or click check that filters on IsActive.
        /// </summary>
        public virtual bool IsActive {
            get {
                return false;
            }
            set {
            }
        }

        public virtual OutlineEffector OutlineEffector {
            get {
                // The lookup result is cached, but if the GameObject has no OutlineEffector,
                // GetComponent runs again on every access.
                if (_outlineEffector == null)
                    _outlineEffector = GetComponent<OutlineEffector>();
                return _outlineEffector;
            }

            set => _outlineEffector = value;
        }

        [Header("Interaction")]
        [SerializeField] Vector3 Offset = Vector3.up;

        public virtual void Initialize() {

        }
        public virtual void OnStateEnter() {

        }
        public virtual IconPath IconName => IconPath.TakeIcon;
        public virtual string MenuName => "NOT INITIALIZED";
        public virtual float InteractTime => 0;
        /// <summary>
        /// World point for the icon: the object's position raised by the serialized Offset, which
        /// is one unit up by default.
        /// </summary>
        public Vector3 IconPosition => transform.position + Offset;
        public virtual void HightLight() {
            if (OutlineEffector == null) {
                Debug.LogWarning("No OutlineEffector " + gameObject.name);
                return;
            }
            OutlineEffector.SetOutline(true);

        }

        public virtual void UnHightlight() {
            if (OutlineEffector == null) {
                Debug.LogWarning("No OutlineEffector " + gameObject.name);
                return;
            }
            OutlineEffector.SetOutline(false);
        }

        public virtual void Use() {
        }

        /// <summary>
        /// Returns 0 for every argument, so any sort treats all instances as equal.
        /// </summary>
        public int CompareTo(object obj) {
            return 0;
        }

        public bool Equals(InteractableBase other) {
            // Uses UnityEngine.Object's == operator, so this compares object identity.
            return this == other;
        }
    }
}
