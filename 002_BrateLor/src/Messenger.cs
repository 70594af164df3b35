using System;
using System.Collections.Generic;

public delegate void Callback();
public delegate void Callback<T>(T arg1);

/// <summary>
/// Global string-keyed events. Every listener of one event name must share one signature.
/// </summary>
public static class Messenger
{
    private static Dictionary<string, Delegate> eventTable = new Dictionary<string, Delegate>();

    public static void AddListener(string eventType, Callback handler)
    {
        checkListenerType(eventType, handler);
        eventTable[eventType] = Delegate.Combine(getListeners(eventType), handler);
    }

    public static void AddListener<T>(string eventType, Callback<T> handler)
    {
        checkListenerType(eventType, handler);
        eventTable[eventType] = Delegate.Combine(getListeners(eventType), handler);
    }

    public static void Broadcast(string eventType)
    {
        Delegate listeners = getListeners(eventType);
        if (listeners == null)
        {
            return;
        }

        Callback callback = listeners as Callback;
        if (callback == null)
        {
            throw new BroadcastException(string.Format("Broadcasting message \"{0}\" with no argument, but its listeners are {1}.", eventType, listeners.GetType().Name));
        }
        callback();
    }

    public static void Broadcast<T>(string eventType, T arg1)
    {
        Delegate listeners = getListeners(eventType);
        if (listeners == null)
        {
            return;
        }

        Callback<T> callback = listeners as Callback<T>;
        if (callback == null)
        {
            throw new BroadcastException(string.Format("Broadcasting message \"{0}\" with a {1} argument, but its listeners are {2}.", eventType, typeof(T).Name, listeners.GetType().Name));
        }
        callback(arg1);
    }

    private static Delegate getListeners(string eventType)
    {
        Delegate listeners;
        eventTable.TryGetValue(eventType, out listeners);
        return listeners;
    }

    // An event name keeps the signature of its first listener.
    private static void checkListenerType(string eventType, Delegate handler)
    {
        Delegate listeners = getListeners(eventType);
        if (listeners != null && handler != null && listeners.GetType() != handler.GetType())
        {
            throw new ListenerException(string.Format("Adding a {0} listener to \"{1}\", which already has {2} listeners.", handler.GetType().Name, eventType, listeners.GetType().Name));
        }
    }
}
