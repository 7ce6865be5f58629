using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using VELMENEX.DevKit;

/// <summary>
/// Handlers per ad event.
/// </summary>
public class CallbackInfo
{
    Dictionary<EventType, List<Action>> handlers = new Dictionary<EventType, List<Action>>();

    /// <summary>
    /// Adds a handler beside those already there.
    /// </summary>
    public void Add(EventType type, Action action)
    {
        if (!handlers.ContainsKey(type))
        {
            handlers[type] = new List<Action>();
        }
        handlers[type].Add(action);
    }

    /// <summary>
    /// Replaces the event's handlers with this one.
    /// </summary>
    public void Set(EventType type, Action action)
    {
        handlers[type] = new List<Action> { action };
    }

    /// <summary>
    /// Runs the event's handlers; one that throws is logged and the rest still run.
    /// </summary>
    public void Run(EventType type)
    {
        if (!handlers.ContainsKey(type))
        {
            return;
        }
        // A copy, since a handler may set the same event again.
        foreach (var action in handlers[type].ToList())
        {
            try
            {
                action();
            }
            catch (Exception exp)
            {
                Debug.LogException(exp);
            }
        }
    }

    /// <summary>
    /// A copy that later changes to this one don't reach.
    /// </summary>
    public CallbackInfo Clone()
    {
        var clone = new CallbackInfo();
        foreach (var item in handlers)
        {
            clone.handlers[item.Key] = new List<Action>(item.Value);
        }
        return clone;
    }
}
