/*
 * A reusable UI cell that shows text, an icon and a background color. It forwards clicks to one
 * callback along with attached data, and it owns a list of SimpleUIModule add-ons from the same
 * GameObject. Callers fill it with Init and SetCallback and wipe it with Clear. Clear resets the
 * slot's own visuals, then clears every module. GetModule adds a missing module on demand, so
 * add-ons can also be attached at run time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GALMEZA.Portable.UI.Modules;
using UnityEngine;
using UnityEngine.UI;

namespace GALMEZA.Portable.UI
{
    public class SimpleUISlot : MonoBehaviour
    {
        [SerializeField]
        public Button _button;
        public object OnClickData;
        [SerializeField]
        public Image SlotImage;
        [SerializeField]
        Text SlotText;

        [Header("Background")]
        [SerializeField]
        Image BackgroundImage;

        public List<SimpleUIModule> Modules;

        /// <summary>
        /// Color.clear means no original text color has been captured yet. SetTextColor stores the
        /// first color it replaces, and Clear restores that color.
        /// </summary>
        Color _defaultTextColor = Color.clear;
        bool _isEmpty = true;

        void Reset()
        {
            // GetComponentInChildren also checks this GameObject itself before its children.
            _button = GetComponentInChildren<Button>();
            SlotImage = GetComponentInChildren<Image>();
            SlotText = GetComponentInChildren<Text>();

            InitializeModules();

            // Expects a child named Background with an Image.
            BackgroundImage = transform.Find("Background").GetComponent<Image>();
        }

        [ContextMenu("InitializeModules")]
        void InitializeModules()
        {
            // Each module's Entity is pointed back at this slot so module code can reach it.
            this.Modules = new List<SimpleUIModule>();
            this.Modules.AddRange(GetComponents<SimpleUIModule>());
            foreach (var m in this.Modules) { m.Entity = this; }
        }

        public void SetInteractable(bool state)
        {
            if (_button)
            {
                _button.interactable = state;
                // ColorTint is forced so that a non-interactable button shows the button's
                // disabled tint.
                _button.transition = Selectable.Transition.ColorTint;
            }
        }

        /// <summary>
        /// Marks the slot as filled. Leaving color at default(Color) passes (0,0,0,0), so Init("A",
        /// icon) shows the icon with zero alpha unless a color is given.
        /// </summary>
        public void Init(string text = "", Sprite sprite = null, Color color = default(Color))
        {
            IsEmpty = false;
            SetText(text);
            SetIcon(sprite);
            SetIconColor(color);
        }

        public event Action<SimpleUISlot, object> OnClick;

        public void SetCallback(Action<SimpleUISlot, object> onClickCallback, object onClickData = null)
        {
            // Assignment replaces any earlier handler, so only one callback is kept.
            OnClick = onClickCallback;
            OnClickData = onClickData;
        }

        /// <summary>
        /// ConfirmationUIModule also calls this, so a confirmed answer runs the same callback with
        /// the same data.
        /// </summary>
        public void Click()
        {
            if (OnClick != null)
            {
                OnClick(this, OnClickData);
            }
            else
            {
                Debug.Log("[SimpleUiSlot] Slot Click Not Inited");
            }
        }

        public void SetIcon(Sprite sprite = null)
        {
            if (SlotImage)
            {
                SlotImage.enabled = sprite != null;
                SlotImage.sprite = sprite;
            }
        }

        public void SetIconColor(Color color)
        {
            if (SlotImage)
            {
                SlotImage.color = color;
            }
        }

        public void SetText(string text = "")
        {
            if (SlotText)
            {
                SlotText.enabled = !string.IsNullOrEmpty(text);
                SlotText.text = text;

                // A Color.clear text would be invisible, so it is switched to white.
                if (SlotText.color == Color.clear)
                {
                    SetTextColor(Color.white);
                }
            }
        }

        public void SetTextColor(Color color)
        {
            if (SlotText)
            {
                if (_defaultTextColor == Color.clear)
                {
                    _defaultTextColor = SlotText.color;
                }
                SlotText.color = color;
            }
        }
        public void SetTextAligment(TextAnchor ta)
        {
            if (SlotText)
            {
                SlotText.alignment = ta;
            }
        }

        public Color BackdroundColor
        {
            set
            {
                if (BackgroundImage)
                {
                    BackgroundImage.color = value;
                }
            }
        }

        /// <summary>
        /// Init sets it to false and Clear sets it back to true.
        /// </summary>
        public bool IsEmpty
        {
            get
            {
                return _isEmpty;
            }

            private set
            {
                _isEmpty = value;
            }
        }

        public void SetLocked(bool state)
        {
        }

        public virtual void Clear()
        {
            IsEmpty = true;
            SetText(string.Empty);
            // Skipped when no color was ever captured, leaving the text color unchanged.
            if (_defaultTextColor != Color.clear)
            {
                SetTextColor(_defaultTextColor);
            }
            SetIcon(null);
            SetIconColor(Color.white);
            SetInteractable(true);
            OnClick = null;
            OnClickData = null;
            BackdroundColor = Color.white;

            foreach (var item in this.Modules)
            {
                // Unity's bool test skips entries that are null or whose component was destroyed.
                if (item)
                {
                    item.Clear();
                }
            }
        }

        public T GetModule<T>() where T : SimpleUIModule
        {
            // Matches with is, so a subclass of T counts and the first match wins. A missing
            // module is created, registered and linked to this slot instead of returning null.
            var m = Modules.FirstOrDefault(x => x is T) as T;
            if (m == null)
            {
                m = gameObject.AddComponent<T>();
                m.Entity = this;
                Modules.Add(m);
            }
            return m;
        }
    }
}
