using UnityEngine;
using UnityEngine.EventSystems;
using GALMEZA.Portable.UI.Modules;

namespace GALMEZA.Portable.UI.Modules
{
    public class DropUIModule : SimpleUIModule, IDropHandler
    {
        public ISlotDropHandler _slotHandler;

        public void SetHandler(ISlotDropHandler slotHandler)
        {
            _slotHandler = slotHandler;
        }

        public override void Clear()
        {
            _slotHandler = null;
        }

        public void OnDrop(PointerEventData eventData)
        {
            var Icon = eventData.pointerDrag.GetComponent<SimpleUISlot>();
            if (Icon)
            {
                if (_slotHandler != null)
                {
                    _slotHandler.HandleDrop(Icon, Entity);
                }
                else
                {
                    Debug.LogWarning("[DropUIModule] NO HANDLER");
                }

            }
        }
    }
}
