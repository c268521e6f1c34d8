// Stand-in for the Unity engine's event system: the drag and drop interfaces, and the drag a host
// makes, delivered in the engine's order.
namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
        public Vector3 position;
        public GameObject pointerDrag;
    }

    public interface IBeginDragHandler
    {
        void OnBeginDrag(PointerEventData eventData);
    }

    public interface IDragHandler
    {
        void OnDrag(PointerEventData eventData);
    }

    public interface IEndDragHandler
    {
        void OnEndDrag(PointerEventData eventData);
    }

    public interface IDropHandler
    {
        void OnDrop(PointerEventData eventData);
    }

    public static class EventSystem
    {
        /// <summary>
        /// Drags what is under the pointer at from onto to. The drag goes to the first object,
        /// from from up through its parents, that handles it, and so does the drop from to; a
        /// begin-drag handler that clears pointerDrag cancels the rest.
        /// </summary>
        public static void Drag(GameObject from, GameObject to)
        {
            PointerEventData data = new PointerEventData { position = to.transform.position };
            Component dragged = Handler<IDragHandler>(from) as Component;
            if (dragged == null)
            {
                return;
            }
            data.pointerDrag = dragged.gameObject;
            data.pointerDrag.GetComponent<IBeginDragHandler>()?.OnBeginDrag(data);
            if (data.pointerDrag == null)
            {
                return;
            }
            data.pointerDrag.GetComponent<IDragHandler>().OnDrag(data);
            Handler<IDropHandler>(to)?.OnDrop(data);
            data.pointerDrag.GetComponent<IEndDragHandler>()?.OnEndDrag(data);
        }

        static T Handler<T>(GameObject go) where T : class
        {
            for (Transform t = go.transform; t != null; t = t.parent)
            {
                if (t.GetComponent<T>() != null)
                {
                    return t.GetComponent<T>();
                }
            }
            return null;
        }
    }
}
