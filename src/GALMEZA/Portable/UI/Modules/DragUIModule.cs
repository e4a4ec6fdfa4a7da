/*
 * Lets the slot's image be dragged. On begin it gets a Canvas with overridden sorting order 100,
 * so it draws above other UI. It follows the pointer during the drag. On end that Canvas is
 * destroyed and the image returns to its starting local position. _isDragging lets OnDisable
 * finish a drag cut short by deactivation.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace GALMEZA.Portable.UI.Modules
{
    public class DragUIModule : SimpleUIModule, IDragHandler, IBeginDragHandler, IEndDragHandler
    {
        public Vector3 _beginPosition;
        public Canvas _sortingCanvas;
        public GameObject _dragGameObject;
        private bool _isDragging;





        private void OnDisable()
        {
            // OnEndDrag never reads its argument, so null is acceptable here.
            if (_isDragging)
                OnEndDrag(null);
        }

        public void OnBeginDrag(PointerEventData eventData)

        {
            // OnEndDrag destroys this Canvas, and Unity's equality treats the destroyed component
            // as null. So each new drag adds a fresh Canvas.
            if (_sortingCanvas == null)
                _sortingCanvas = Entity.SlotImage.gameObject.AddComponent<Canvas>();

            if (_dragGameObject == null)
                _dragGameObject = Entity.SlotImage.gameObject;

            _sortingCanvas.enabled = true;
            _sortingCanvas.overrideSorting = true;
            _sortingCanvas.sortingOrder = 100;
            // Stored as a local position so OnEndDrag can put the image back under the same
            // parent.
            _beginPosition = _dragGameObject.transform.localPosition;
            _isDragging = true;
        }

        public void OnDrag(PointerEventData eventData)
        {
            // The pointer's screen position is written directly as the world position.
            _dragGameObject.transform.position = eventData.position;
        }

        public void OnEndDrag(PointerEventData eventData)
        {
            _isDragging = false;
            if (_dragGameObject == null)
                _dragGameObject = Entity.SlotImage.gameObject;

            if (_sortingCanvas)
                Destroy(_sortingCanvas);

            if (_dragGameObject)
                _dragGameObject.transform.localPosition = _beginPosition;
        }
    }
}
