// Stand-in for the Unity engine (UnityEngine.EventSystems, UnityEngine.Events): pointer events and their handlers.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        /// <summary>
        /// The listener list is never filled in this stub, so Invoke runs nothing, whereas Unity's
        /// UnityEvent calls the listeners added with AddListener or set in the Inspector.
        /// </summary>
        readonly List<UnityAction> listeners = new List<UnityAction>();
        public void Invoke() { foreach (UnityAction a in listeners.ToList()) a(); }
    }
}

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }

    public class UIBehaviour : MonoBehaviour
    {
        public virtual bool IsActive() { return isActiveAndEnabled; }
    }

    public class EventSystem : UIBehaviour
    {
        public static EventSystem current;
    }

    public abstract class AbstractEventData { }

    public class BaseEventData : AbstractEventData
    {
        /// <summary>
        /// The event system passed in is ignored here, while Unity's BaseEventData keeps it.
        /// </summary>
        public BaseEventData(EventSystem eventSystem) { }
    }

    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
        public Vector2 position { get; set; }
    }

    /// <summary>
    /// Only six values exist here and PointerDown is 0, while Unity's enum has more members and
    /// gives these ones other numbers, with PointerDown as 2.
    /// </summary>
    public enum EventTriggerType { PointerDown, PointerUp, PointerClick, Drag, BeginDrag, EndDrag }

    // The editor's event wiring: each entry calls a public method by name on the object at a scene path.
    public class EventTrigger : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerClickHandler, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        /// <summary>
        /// Unity's Entry holds a callback event of listeners. Here, Fire finds the target by scene
        /// path and calls the named method on the first component for which Engine.Invoke returns
        /// true.
        /// </summary>
        [Serializable]
        public class Entry
        {
            public EventTriggerType eventID;
            public string target;
            public string method;
        }
        public List<Entry> triggers = new List<Entry>();

        void Fire(EventTriggerType type, BaseEventData data)
        {
            foreach (Entry e in triggers.Where(t => t.eventID == type).ToList())
            {
                GameObject target = string.IsNullOrEmpty(e.target) ? gameObject : Engine.FindAnywhere(e.target);
                if (target == null) continue;
                foreach (MonoBehaviour mb in target.GetComponents<MonoBehaviour>())
                    if (Engine.Invoke(mb, e.method, data)) break;
            }
        }
        public virtual void OnPointerDown(PointerEventData d) { Fire(EventTriggerType.PointerDown, d); }
        public virtual void OnPointerUp(PointerEventData d) { Fire(EventTriggerType.PointerUp, d); }
        public virtual void OnPointerClick(PointerEventData d) { Fire(EventTriggerType.PointerClick, d); }
        public virtual void OnBeginDrag(PointerEventData d) { Fire(EventTriggerType.BeginDrag, d); }
        public virtual void OnDrag(PointerEventData d) { Fire(EventTriggerType.Drag, d); }
        public virtual void OnEndDrag(PointerEventData d) { Fire(EventTriggerType.EndDrag, d); }
    }

    public static class ExecuteEvents
    {
        public delegate void EventFunction<T1>(T1 handler, BaseEventData eventData);

        public static EventFunction<IPointerDownHandler> pointerDownHandler { get { return (h, d) => h.OnPointerDown((PointerEventData)d); } }
        public static EventFunction<IPointerUpHandler> pointerUpHandler { get { return (h, d) => h.OnPointerUp((PointerEventData)d); } }
        public static EventFunction<IPointerClickHandler> pointerClickHandler { get { return (h, d) => h.OnPointerClick((PointerEventData)d); } }
        public static EventFunction<IBeginDragHandler> beginDragHandler { get { return (h, d) => h.OnBeginDrag((PointerEventData)d); } }
        public static EventFunction<IDragHandler> dragHandler { get { return (h, d) => h.OnDrag((PointerEventData)d); } }
        public static EventFunction<IEndDragHandler> endDragHandler { get { return (h, d) => h.OnEndDrag((PointerEventData)d); } }

        static IEnumerable<T> Handlers<T>(GameObject go)
        {
            return go.components.Where(c => !c.destroyed && (!(c is Behaviour b) || b.isActiveAndEnabled)).OfType<T>().ToList();
        }

        public static bool Execute<T>(GameObject target, BaseEventData eventData, EventFunction<T> functor) where T : IEventSystemHandler
        {
            bool any = false;
            foreach (T h in Handlers<T>(target))
            {
                any = true;
                try { functor(h, eventData); }
                catch (Exception e) { Debug.LogException(e); }
            }
            return any;
        }

        public static GameObject GetEventHandler<T>(GameObject root) where T : IEventSystemHandler
        {
            for (Transform t = root == null ? null : root.transform; t != null; t = t.parent)
                if (Handlers<T>(t.gameObject).Any()) return t.gameObject;
            return null;
        }

        public static GameObject ExecuteHierarchy<T>(GameObject root, BaseEventData eventData, EventFunction<T> callbackFunction) where T : IEventSystemHandler
        {
            GameObject handler = GetEventHandler<T>(root);
            if (handler != null) Execute(handler, eventData, callbackFunction);
            return handler;
        }
    }
}
