/*
 * Shows and hides UI panels by toggling their GameObjects and calling an OnActivate hook. A parent
 * controller holds child controllers, passes Initialize down to them, finds them by type, and
 * switches which ones are visible. GetController matches the exact runtime type, while
 * SetActiveController<T> also accepts subclasses of T.
 */
using System.Linq;
using UnityEngine;

namespace GALMEZA.Portable.UI
{
    public abstract class UIController : MonoBehaviour
    {
        public virtual void SetActive(bool state)
        {
            // The GameObject is toggled before OnActivate runs, so overrides see the new active
            // state.
            gameObject.SetActive(state);
            OnActivate(state);
        }
        public virtual void Initialize() { }

        public virtual void OnActivate(bool state) { }


        [ContextMenu("UIController_Enable")]
        public void Enable() { SetActive(true); }
        [ContextMenu("UIController_Disable")]
        public void Disable() { SetActive(false); }
    }

    public abstract class UIControllerParent : UIController
    {

        public UIController[] UIControllers;




        public override void Initialize()
        {
            base.Initialize();
            // Children are initialized in array order, after the parent's own step.
            foreach (var item in UIControllers) { item.Initialize(); }
        }

        public T GetController<T>() where T : UIController
        {
            // Compares exact types, so a controller derived from T is not found. Returns null when
            // nothing matches.
            var controller = UIControllers.FirstOrDefault(x => x.GetType() == typeof(T));
            var output = controller as T;
            return output;
        }

        public T GetControllerRecursive<T>() where T : UIController
        {
            // Checks its own children first, then searches child parents depth-first in array
            // order and stops at the first hit.
            var controller = UIControllers.FirstOrDefault(x => x.GetType() == typeof(T));
            var output = controller as T;

            if (output == null)
            {
                foreach (var item in UIControllers)
                {
                    if (item is UIControllerParent)
                    {
                        output = (item as UIControllerParent).GetControllerRecursive<T>();
                        if (output != null)
                        {
                            break;
                        }
                    }
                }
            }


            return output;
        }

        public virtual T SetActiveController<T>(bool value = true) where T : UIController
        {
            T controller = null;
            for (int i = 0; i < UIControllers.Length; i++)
            {
                bool b = UIControllers[i] is T;
                if (b)
                {
                    controller = UIControllers[i] as T;
                }
                // With value true, every child is set active only if it is a T, so T becomes the
                // only visible panel. With value false, only T children are deactivated and the
                // others are left alone. Example: with children A and B,
                // SetActiveController<B>(false) hides B and leaves A as it was. The last matching
                // child is returned.
                if (value || b) UIControllers[i].SetActive(b && value);

            }
            return controller;
        }

        public virtual UIController SetActiveController(UIController go = null)
        {
            UIController controller = null;
            for (int i = 0; i < UIControllers.Length; i++)
            {
                // Matched by reference. Passing null hides every child and returns null.
                bool b = go == UIControllers[i];
                if (b)
                {
                    controller = UIControllers[i];
                }
                UIControllers[i].SetActive(b);

            }

            return controller;
        }

        public virtual UIController SetActiveController(GameObject go)
        {
            UIController controller = null;
            for (int i = 0; i < UIControllers.Length; i++)
            {
                bool b = go == UIControllers[i].gameObject;
                if (b)
                {
                    controller = UIControllers[i];
                }
                UIControllers[i].SetActive(b);

            }

            return controller;
        }

        /// <summary>
        /// Switches children the same way as the GameObject overload, but returns nothing.
        /// </summary>
        public virtual void SetActivePanel(GameObject go)
        {
            for (int i = 0; i < UIControllers.Length; i++)
            {
                bool b = go == UIControllers[i].gameObject;
                UIControllers[i].SetActive(b);

            }
        }




    }

}
