using System.Collections.Generic;

/// <summary>
/// Event hub: handlers per event id, called in registration order.
/// </summary>
public class EventMgr
{
    public static EventMgr _instance;

    public static EventMgr Instance
    {
        get
        {
            if (_instance == null)
                _instance = new EventMgr();
            return _instance;
        }
    }

    private readonly Dictionary<EventTypeID, CallBack> m_events = new Dictionary<EventTypeID, CallBack>();

    public void RegisterEvent(EventTypeID id, CallBack handler)
    {
        m_events.TryGetValue(id, out CallBack cur);
        m_events[id] = cur + handler;
    }

    // Delegates compare by target and method, so a new delegate of the same method removes it.
    public void UnRegisterEvent(EventTypeID id, CallBack handler)
    {
        if (!m_events.TryGetValue(id, out CallBack cur))
            return;
        cur -= handler;
        if (cur == null)
            m_events.Remove(id);
        else
            m_events[id] = cur;
    }

    // Delegates are immutable: changes made by a handler take effect from the next emit.
    public void EmitEvent(EventTypeID id)
    {
        if (m_events.TryGetValue(id, out CallBack cur))
            cur();
    }
}
