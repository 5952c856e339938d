// Stand-in for Unity's EventSystems (the engine is absent here): the pointer event data, the
// handler interfaces, EventTrigger, and the dispatch of the host's pointer commands (down, enter,
// up, click, swipe) to the handlers of the object under the pointer and its parents, as Unity's
// input module does. A disabled EventSystem, or a disabled raycaster on the object's canvas, lets
// no pointer event through; an object whose graphics are all disabled or not raycast targets is
// not hit.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.EventSystems
{
    public class UIBehaviour : MonoBehaviour
    {
    }

    public class EventSystem : UIBehaviour { }

    public abstract class BaseRaycaster : UIBehaviour { }

    public class BaseEventData
    {
    }

    /// <summary>
    /// This stub builds the data with no EventSystem, whereas Unity's PointerEventData constructor
    /// takes the event system as its argument.
    /// </summary>
    public class PointerEventData : BaseEventData
    {
        public Vector2 position { get; set; }
        public bool dragging { get; set; }
        public GameObject pointerEnter { get; set; }
        public GameObject pointerPress { get; set; }
        public GameObject pointerDrag { get; set; }
    }

    public interface IEventSystemHandler { }
    public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }
    public interface IDropHandler : IEventSystemHandler { void OnDrop(PointerEventData eventData); }
    public interface IScrollHandler : IEventSystemHandler { void OnScroll(PointerEventData eventData); }
    public interface ISelectHandler : IEventSystemHandler { void OnSelect(BaseEventData eventData); }
    public interface IUpdateSelectedHandler : IEventSystemHandler { void OnUpdateSelected(BaseEventData eventData); }

    public enum EventTriggerType { PointerEnter, PointerExit, PointerDown, PointerUp, PointerClick, Drag, Drop, Scroll, UpdateSelected, Select, BeginDrag, EndDrag }

    public class EventTrigger : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerDownHandler, IPointerUpHandler,
        IPointerClickHandler, IBeginDragHandler, IDragHandler, IEndDragHandler, IDropHandler, IScrollHandler, ISelectHandler, IUpdateSelectedHandler
    {
        [Serializable] public class TriggerEvent : UnityEvent<BaseEventData> { }
        [Serializable]
        public class Entry
        {
            public EventTriggerType eventID = EventTriggerType.PointerClick;
            public TriggerEvent callback = new TriggerEvent();
        }
        public List<Entry> triggers = new List<Entry>();

        void Execute(EventTriggerType id, BaseEventData data)
        {
            foreach (Entry e in triggers.ToArray()) if (e.eventID == id) e.callback.Invoke(data);
        }
        public virtual void OnPointerEnter(PointerEventData eventData) { Execute(EventTriggerType.PointerEnter, eventData); }
        public virtual void OnPointerExit(PointerEventData eventData) { Execute(EventTriggerType.PointerExit, eventData); }
        public virtual void OnPointerDown(PointerEventData eventData) { Execute(EventTriggerType.PointerDown, eventData); }
        public virtual void OnPointerUp(PointerEventData eventData) { Execute(EventTriggerType.PointerUp, eventData); }
        public virtual void OnPointerClick(PointerEventData eventData) { Execute(EventTriggerType.PointerClick, eventData); }
        public virtual void OnBeginDrag(PointerEventData eventData) { Execute(EventTriggerType.BeginDrag, eventData); }
        public virtual void OnDrag(PointerEventData eventData) { Execute(EventTriggerType.Drag, eventData); }
        public virtual void OnEndDrag(PointerEventData eventData) { Execute(EventTriggerType.EndDrag, eventData); }
        public virtual void OnDrop(PointerEventData eventData) { Execute(EventTriggerType.Drop, eventData); }
        public virtual void OnScroll(PointerEventData eventData) { Execute(EventTriggerType.Scroll, eventData); }
        public virtual void OnSelect(BaseEventData eventData) { Execute(EventTriggerType.Select, eventData); }
        public virtual void OnUpdateSelected(BaseEventData eventData) { Execute(EventTriggerType.UpdateSelected, eventData); }
    }

    // The host's pointer: one finger, moved onto objects by path.
    internal static class Pointer
    {
        static PointerEventData s_Data;
        static GameObject s_Hover;

        internal static void Reset() { s_Data = null; s_Hover = null; }

        static bool Reaches(GameObject go)
        {
            if (go == null || !go.activeInHierarchy) return false;
            UI.Graphic[] graphics = go.GetComponents<UI.Graphic>();
            // An object with no Graphic still passes this check, whereas Unity's graphic raycaster
            // hits only Graphics.
            if (graphics.Length > 0 && !Array.Exists(graphics, g => g.enabled && g.raycastTarget)) return false;
            // With no EventSystem in the scene, the pointer still reaches the object here, whereas
            // Unity sends no pointer events without one.
            foreach (Object o in Scene.ActiveObjectsOfType(typeof(EventSystem)))
                if (!((EventSystem)o).enabled) return false;
            // An object under no raycaster is still reached here, whereas in Unity something is
            // hit only through an enabled raycaster on its canvas.
            for (Transform t = go.transform; t != null; t = t.parent)
            {
                foreach (CanvasGroup g in t.gameObject.GetComponents<CanvasGroup>()) if (!g.blocksRaycasts) return false;
                foreach (BaseRaycaster r in t.gameObject.GetComponents<BaseRaycaster>()) if (!r.enabled) return false;
            }
            return true;
        }

        // The first object from go up its parents with an enabled handler of type T.
        static GameObject Handler<T>(GameObject go) where T : class
        {
            for (Transform t = go == null ? null : go.transform; t != null; t = t.parent)
                foreach (T h in t.gameObject.GetComponents<T>())
                    if (!(h is Behaviour b) || b.isActiveAndEnabled) return t.gameObject;
            return null;
        }

        static void Execute<T>(GameObject go, Action<T> call) where T : class
        {
            if (go == null) return;
            foreach (T h in go.GetComponents<T>())
            {
                if (h is Behaviour b && !b.isActiveAndEnabled) continue;
                try { call(h); } catch (Exception e) { PlayerLoop.Log(e); }
            }
        }

        static void MoveTo(GameObject go)
        {
            // The pointer is placed on the object itself, and events go to it even if another
            // graphic lies over that point, whereas Unity sends them to the topmost hit at the
            // pointer's position.
            Vector3 p = go.transform.position;
            if (s_Data != null) s_Data.position = p;
            Input.mousePosition = p;
        }

        static PointerEventData Data(GameObject go)
        {
            Vector3 p = go.transform.position;
            return new PointerEventData { position = p };
        }

        internal static void Enter(GameObject go)
        {
            if (!Reaches(go)) return;
            MoveTo(go);
            PointerEventData data = s_Data ?? Data(go);
            if (s_Hover != go)
            {
                if (s_Hover != null) for (Transform t = s_Hover.transform; t != null && !go.transform.IsChildOf(t); t = t.parent)
                        Execute<IPointerExitHandler>(t.gameObject, h => h.OnPointerExit(data));
                GameObject old = s_Hover;
                s_Hover = go;
                data.pointerEnter = go;
                for (Transform t = go.transform; t != null && (old == null || !old.transform.IsChildOf(t)); t = t.parent)
                    Execute<IPointerEnterHandler>(t.gameObject, h => h.OnPointerEnter(data));
            }
            if (s_Data != null && s_Data.pointerDrag != null)
            {
                // A drag begins on the first Enter after Down however short the move, whereas
                // Unity starts one only once the pointer passes the event system's drag threshold.
                if (!s_Data.dragging)
                {
                    s_Data.dragging = true;
                    Execute<IBeginDragHandler>(s_Data.pointerDrag, h => h.OnBeginDrag(s_Data));
                }
                Execute<IDragHandler>(s_Data.pointerDrag, h => h.OnDrag(s_Data));
            }
        }

        internal static void Down(GameObject go)
        {
            if (!Reaches(go)) return;
            Enter(go);
            s_Data = Data(go);
            s_Data.pointerEnter = go;
            GameObject press = Handler<IPointerDownHandler>(go);
            Execute<IPointerDownHandler>(press, h => h.OnPointerDown(s_Data));
            s_Data.pointerPress = press ?? Handler<IPointerClickHandler>(go);
            s_Data.pointerDrag = Handler<IDragHandler>(go);
        }

        internal static void Up(GameObject go)
        {
            if (s_Data == null) return;
            if (go != null && go.activeInHierarchy) MoveTo(go);
            PointerEventData data = s_Data;
            s_Data = null;
            Execute<IPointerUpHandler>(data.pointerPress, h => h.OnPointerUp(data));
            if (go != null && Reaches(go) && data.pointerPress != null && Handler<IPointerClickHandler>(go) == data.pointerPress)
                Execute<IPointerClickHandler>(data.pointerPress, h => h.OnPointerClick(data));
            if (data.dragging)
            {
                if (go != null && Reaches(go)) Execute<IDropHandler>(Handler<IDropHandler>(go), h => h.OnDrop(data));
                Execute<IEndDragHandler>(data.pointerDrag, h => h.OnEndDrag(data));
            }
        }
    }
}
