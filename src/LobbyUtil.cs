using System;
using System.Collections.Generic;
using MoreMountains.CorgiEngine;

/// <summary>
/// The lobby's message bus: a raised message reaches the handler registered for its type.
/// </summary>
public static class LobbyUtil
{
    static readonly Dictionary<Type, Action<object>> handlers = new Dictionary<Type, Action<object>>();

    public static void Reset()
    {
        handlers.Clear();
    }

    public static void Register()
    {
        handlers[typeof(LobbyMessage.UpdateGoldMessage)] = m => GUIManager.Instance.RefreshGolds();
        handlers[typeof(LobbyMessage.NotifyMessage)] = m => GUIManager.Instance.NotifyMessage(((LobbyMessage.NotifyMessage)m).Notify);
    }

    public static void RaiseMessage(object message)
    {
        Action<object> handler;
        if (handlers.TryGetValue(message.GetType(), out handler))
            handler(message);
    }
}
