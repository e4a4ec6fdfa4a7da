/*
 * Receives drops on this slot. When the dragged object carries a SimpleUISlot, it passes that
 * source slot and this module's own slot to the registered ISlotDropHandler.
 */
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
            var draggedSlot = eventData.pointerDrag.GetComponent<SimpleUISlot>();
            // Dragged objects without a SimpleUISlot are ignored. With no handler set, as after
            // Clear, only a warning is logged.
            if (draggedSlot)
            {
                if (_slotHandler != null)
                {
                    _slotHandler.HandleDrop(draggedSlot, Entity);
                }
                else
                {
                    Debug.LogWarning("[DropUIModule] NO HANDLER");
                }

            }
        }
    }
}
