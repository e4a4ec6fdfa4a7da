/*
 * Base for slot add-ons. Entity holds the owning SimpleUISlot, taken from the same GameObject when
 * the component is reset in the editor.
 */
using UnityEngine;
namespace GALMEZA.Portable.UI.Modules
{

    public abstract class SimpleUIModule : MonoBehaviour
    {
        public SimpleUISlot Entity;
        public virtual void Reset()
        {
            Entity = GetComponent<SimpleUISlot>();
        }
        public virtual void Initialize()
        {

        }
        public virtual void Clear()
        {

        }
    }
}
