/*
 * Tracks the interactables near a singleton trigger point and highlights the closest one. Each
 * frame CheckColliders runs an overlap sphere on the interactable layer and drops tracked entries
 * that are out of range, inactive or hidden. It then adds newly found active ones through Spawn,
 * which raises OnIconAdded. Update removes destroyed entries and assigns Closest, whose setter
 * moves the outline from the old target to the new one.
 */
namespace GALMEZA.Game.Interact {
    using GALMEZA.Portable;
    using GALMEZA.Portable.Singletons;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using UnityEngine;

    public class InteractionTrigger : SingletonMonoBehaviour<InteractionTrigger> {

        public static event Action OnIconAdded = () => { };
        [SerializeField] const float DEFAULT_RANGE = 2.5f;
        public float InteractRange {
            get => _interactRange;
            set => _interactRange = value;
        }
        public override void Awake() {
            base.Awake();
            // Holds at most ten overlap results, so colliders beyond ten are not seen in that
            // frame.
            _dirtyColliders = new Collider[10];
        }
        InteractableBase _closest;
        public InteractableBase Closest {
            get {
                return _closest;
            }
            private set {
                // The outline changes only when the target changes, so the same object is not
                // re-highlighted every frame.
                if (value != _closest) {
                    if (_closest != null) {
                        _closest.UnHightlight();
                    }
                    if (value != null)
                        value.HightLight();
                }
                _closest = value;
            }
        }
        public Vector3 WorldPosition => transform.position;

        void Update() {
            CheckColliders();
            // Drops destroyed objects, which compare equal to null in Unity, before the distance
            // search.
            _spawned.RemoveAll(x => x == null);
            Closest = Extensions.Closest<InteractableBase>(WorldPosition, _spawned);
        }

        List<InteractableBase> _spawned = new List<InteractableBase>();
        public Vector3 Center => transform.position;
        /// <summary>
        /// The overlap sphere uses half the range as its radius, while IsNear accepts the full
        /// range. For example, a range of 2.5 detects objects within 1.25 but keeps tracked ones
        /// until they are 2.5 away.
        /// </summary>
        public float Raduis => InteractRange / 2;
        [SerializeField] float _interactRange = DEFAULT_RANGE;

        [SerializeField] Collider[] _dirtyColliders = new Collider[10];
        List<InteractableBase> _dirtyInteractables = new List<InteractableBase>();
        public void Spawn(InteractableBase interactable) {

            if (!_spawned.Contains(interactable)) {
                // Raised only for an interactable that is not yet tracked, just before it is
                // added.
                if (OnIconAdded != null)
                    OnIconAdded();
                _spawned.Add(interactable);
            }
        }
        public void Disable(InteractableBase interactable) {
            if (_spawned.Contains(interactable)) {
                interactable.UnHightlight();
                _spawned.Remove(interactable);
            }
        }
        void CheckColliders() {

            // Cleared first because the non-alloc query leaves entries past the ones it writes
            // unchanged.
            for (int i = 0; i < _dirtyColliders.Length; i++)
                _dirtyColliders[i] = null;

            Physics.OverlapSphereNonAlloc(Center, Raduis, _dirtyColliders, 1 << (int)Layers.PhysicLayers.Interactable, QueryTriggerInteraction.Collide);
            _dirtyInteractables.Clear();
            foreach (var item in _dirtyColliders) {
                if (item == null) continue;
                // GetComponentsInParent also counts interactables on the collider's parents, so a
                // child collider stands for its parent. The enabled filter excludes a state
                // machine's disabled entries.
                _dirtyInteractables.AddRange(item.GetComponentsInParent<InteractableBase>().Where(x => x != null && x.enabled && x.IsActive).ToArray());
            }


            // Walks backwards because Disable removes items from _spawned.
            for (int i = _spawned.Count - 1; i >= 0; i--) {

                if (IsNear(_spawned[i]) == false || _spawned[i].IsActive == false || _spawned[i].gameObject.activeInHierarchy == false)
                    Disable(_spawned[i]);
            }

            for (int i = 0; i < _dirtyInteractables.Count; i++) {
                if (IsNear(_dirtyInteractables[i]))
                    Spawn(_dirtyInteractables[i]);
            }
        }
        public bool IsNear(InteractableBase interactable) {
            if (interactable == null)
                return false;
            // Distance is measured to the interactable's transform position, not to its collider.
            return Vector3.Distance(interactable.transform.position, WorldPosition) <= InteractRange;
        }

        void OnDrawGizmos() {
            Gizmos.color = Color.green / 2;
            Gizmos.DrawWireSphere(Center, Raduis);
        }
    }
}
