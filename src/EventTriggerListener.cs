using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>The touch events a handler can be set for.</summary>
public enum EnumTouchEventType
{
    OnClick
}

/// <summary>A touch handler: the touched object, the pointer event, and the extra arguments given with the handler.</summary>
public delegate void OnTouchEventHandle(GameObject _listener, object _args, params object[] _params);

/// <summary>
/// Touch listener put on a UI object: keeps one handler (with its extra arguments) per event type,
/// a later one replacing the earlier, and calls it when the object is touched.
/// </summary>
public class EventTriggerListener : MonoBehaviour, IPointerClickHandler
{
    private Dictionary<EnumTouchEventType, OnTouchEventHandle> handles = new Dictionary<EnumTouchEventType, OnTouchEventHandle>();
    private Dictionary<EnumTouchEventType, object[]> handleParams = new Dictionary<EnumTouchEventType, object[]>();

    // The listener on go, added on first use.
    public static EventTriggerListener Get(GameObject go)
    {
        EventTriggerListener listener = go.GetComponent<EventTriggerListener>();
        if (listener == null)
            listener = go.AddComponent<EventTriggerListener>();
        return listener;
    }

    public void SetEventHandle(EnumTouchEventType type, OnTouchEventHandle handle, params object[] _params)
    {
        handles[type] = handle;
        handleParams[type] = _params;
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        OnTouchEventHandle handle;
        if (handles.TryGetValue(EnumTouchEventType.OnClick, out handle))
            handle(gameObject, eventData, handleParams[EnumTouchEventType.OnClick]);
    }
}
