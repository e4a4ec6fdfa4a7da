/*
 * Declares a drop callback that receives both the dragged SimpleUISlot and the target
 * SimpleUISlot.
 */
namespace GALMEZA.Portable.UI.Modules
{
    public interface ISlotDropHandler
    {
        void HandleDrop(SimpleUISlot dragObect, SimpleUISlot dropObject);
    }
}
