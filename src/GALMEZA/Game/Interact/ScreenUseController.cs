/*
 * Turns screen clicks into timed interactions. On a click from UserControl it raycasts from the
 * main camera through the click point, limited to the trigger's interact range on the interactable
 * layer, and starts a coroutine for the first active interactable hit. The coroutine registers the
 * object with InteractionTrigger and reports progress until InteractTime passes. It calls Use only
 * if the object is still near. The static _pickup field holds the running coroutine: clicks are
 * ignored while one runs, and Interact stops a running one before starting its own.
 */
namespace GALMEZA.Game.Interact {
    using GALMEZA.Patterns;
    using GALMEZA.Portable;
    using GALMEZA.Portable.Singletons;
    using System;
    using System.Collections;
    using UnityEngine;

    public class ScreenUseController : Singleton<ScreenUseController> {

        static IEnumerator _pickup;

        public static event Action<float> OnUseProgress;
        void Start() {
            if (SingletonMonoBehaviour<InteractionTrigger>.Instance) {
                // Sets the shared range to 2, which also caps the click raycast length and the
                // proximity checks.
                SingletonMonoBehaviour<InteractionTrigger>.Instance.InteractRange = 2f;
            }
        }
        void OnEnable() {
            UserControl.OnClicked += OnClick;
        }
        void OnDisable() {
            UserControl.OnClicked -= OnClick;
        }

        public void OnClick(Vector3 pos) {
            if (_pickup != null)
                return;

            if (!Camera.main) {
                Debug.Log("Cant attack. ");
                return;
            }

            // RaycastAll does not sort its hits by distance, so the chosen hit is the first active
            // one in array order, not necessarily the nearest.
            RaycastHit[] hits = Physics.RaycastAll(Camera.main.ScreenPointToRay(pos), InteractionTrigger.Instance.InteractRange, 1 << (int)Layers.PhysicLayers.Interactable);

            foreach (var hit in hits) {
                var interactable = hit.collider.GetComponentInParent<InteractableBase>();

                if (interactable == null)
                    continue;

                if (!interactable.IsActive)
                    continue;

                Interact(interactable);
                break;
            }

        }

        public void Use(InteractableBase interactable) {
            Interact(interactable);
        }

        public void Interact(InteractableBase obj) {
            if (_pickup != null) {
                Debug.Log($"Interaction StopCoroutine pickup {obj}");
                StopCoroutine(_pickup);
                _pickup = null;
            }

            // A null argument only cancels the running interaction.
            if (obj == null) {
                Debug.Log("Interaction All Item");
                return;
            }
            Debug.Log($"[ScreenUseContoller] Interact {obj}{obj.IconName.ToString()}");
            _pickup = DelayedInteraction(obj);
            StartCoroutine(_pickup);
        }

        /// <summary>
        /// Runs the same raycast as OnClick without starting anything, and returns the first active
        /// IInteractable or null.
        /// </summary>
        public IInteractable CanInteract(Vector3 pos) {
            if (!Camera.main) {
                return null;
            }
            RaycastHit[] hits = Physics.RaycastAll(Camera.main.ScreenPointToRay(pos), InteractionTrigger.Instance.InteractRange, 1 << (int)Layers.PhysicLayers.Interactable);

            foreach (var hit in hits) {
                var interactable = hit.collider.GetComponentInParent<IInteractable>();

                if (interactable == null)
                    continue;

                if (!interactable.IsActive)
                    continue;
                return interactable;
            }

            return null;
        }

        static IEnumerator DelayedInteraction(InteractableBase interactable) {

            if (interactable == null)
                yield break;

            var timer = 0f;
            Debug.Log($"Interaction Started {interactable}");
            SingletonMonoBehaviour<InteractionTrigger>.Instance.Spawn(interactable);
            // With InteractTime 0 the loop is skipped and Use runs at once. With InteractTime 1.5
            // at 60 fps it takes about 90 frames, reporting progress from about 0.011 up to about
            // 1.
            while (timer < interactable.InteractTime) {

                // Waits one frame before each check, so the first progress report comes on the
                // next frame.
                yield return null;
                if (SingletonMonoBehaviour<InteractionTrigger>.Instance.IsNear(interactable) == false) {
                    Debug.Log($"[ScreenUseController] Interaction BREAK {interactable}");
                    break;
                }
                timer += Time.deltaTime;
                if (OnUseProgress != null)
                    OnUseProgress(timer / interactable.InteractTime);

            }
            // Checked again so that a loop broken by leaving range ends without calling Use.
            if (SingletonMonoBehaviour<InteractionTrigger>.Instance.IsNear(interactable)) {
                interactable.Use();
            }
            // Cleared whether or not Use ran, so the next click can start a new interaction.
            _pickup = null;
        }
    }
}
