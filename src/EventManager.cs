using System.Collections.Generic;
using System;
using UnityEngine.Events;

///
/// Simple Event Manager, which can add or remove any number of listeners 
/// with any number of parameters. Manager derived from singleton.
///
/// Usage example:
///         Add new event with single string param:
///             EventManager.AddListener<string>("onStringEvent", onStringParamMethod);
///                 where onStringParamMethod must be like:
///                     void onStringParamMethod(string param) {...}
///         
///         Trigger this event:
///             EventManager.TriggerEvent<string>("onStringEvent", "Hello World");
///             
///         Removing event:
///             EventManager.RemoveListener<string>("onStringEvent", onStringParamMethod);
/// 
///
public class EventManager : Singleton<EventManager>
{
    /// <summary>
    /// Maps each name to one UnityEvent whose type fixes the parameter signature; the first
    /// listener added chooses it.
    /// </summary>
    private readonly Dictionary<string, object> _events = new Dictionary<string, object>();

    private const string _WRONG_EVENT_TYPE_EXCEPTION = "Event '{0}' has different type: {1}";

    protected EventManager() { }

    #region Add listener

    /// <summary>
    /// Add new event to manager without params
    /// </summary> 
    /// <param name="eventName">Event name</param> 
    /// <param name="listener">Listener</param> 
    public static void AddListener(string eventName, UnityAction listener)
    {
        // Throws if the name is already registered with a different parameter count or type.
        if (EventOfRightTypeExist(eventName, typeof(UnityEvent)))
            ((UnityEvent)GetEvent(eventName)).AddListener(listener);
        else
        {
            var thisEvent = new UnityEvent();
            thisEvent.AddListener(listener);
            AddEvent(eventName, thisEvent);
        }
    }

    /// <summary>
    /// Add new event to manager with single param
    /// </summary> 
    /// <param name="eventName">Event name</param> 
    /// <param name="listener">Listener</param> 
    public static void AddListener<T>(string eventName, UnityAction<T> listener)
    {
        if (EventOfRightTypeExist(eventName, typeof(UnitySingleParamEvent<T>)))
            ((UnitySingleParamEvent<T>)GetEvent(eventName)).AddListener(listener);
        else
        {
            var thisEvent = new UnitySingleParamEvent<T>();
            thisEvent.AddListener(listener);
            AddEvent(eventName, thisEvent);
        }
    }

    /// <summary>
    /// Add new event to manager with two params
    /// </summary> 
    /// <param name="eventName">Event name</param> 
    /// <param name="listener">Listener</param> 
    public static void AddListener<T0, T1>(string eventName, UnityAction<T0, T1> listener)
    {
        if (EventOfRightTypeExist(eventName, typeof(UnityDoubleParamEvent<T0, T1>)))
            ((UnityDoubleParamEvent<T0, T1>)GetEvent(eventName)).AddListener(listener);
        else
        {
            var thisEvent = new UnityDoubleParamEvent<T0, T1>();
            thisEvent.AddListener(listener);
            AddEvent(eventName, thisEvent);
        }
    }

    #endregion

    #region Remove Listeners

    /// <summary>
    /// Remove event from manager without params
    /// </summary> 
    /// <param name="eventName">Event name</param> 
    /// <param name="listener">Listener</param> 
    public static void RemoveListener(string eventName, UnityAction listener)
    {
        if (!EventOfRightTypeExist(eventName, typeof(UnityEvent)))
            return;

        ((UnityEvent)GetEvent(eventName)).RemoveListener(listener);
    }

    /// <summary>
    /// Remove event from manager with single param
    /// </summary> 
    /// <param name="eventName">Event name</param> 
    /// <param name="listener">Listener</param> 
    public static void RemoveListener<T>(string eventName, UnityAction<T> listener)
    {
        if (!EventOfRightTypeExist(eventName, typeof(UnitySingleParamEvent<T>)))
            return;

        ((UnitySingleParamEvent<T>)GetEvent(eventName)).RemoveListener(listener);
    }

    /// <summary>
    /// Remove event from manager with two params
    /// </summary> 
    /// <param name="eventName">Event name</param> 
    /// <param name="listener">Listener</param> 
    public static void RemoveListener<T0, T1>(string eventName, UnityAction<T0, T1> listener)
    {
        if (!EventOfRightTypeExist(eventName, typeof(UnityDoubleParamEvent<T0, T1>)))
            return;

        ((UnityDoubleParamEvent<T0, T1>)GetEvent(eventName)).RemoveListener(listener);
    }

    #endregion

    #region Trigger Events

    /// <summary>
    /// Trigger event without params
    /// </summary> 
    /// <param name="eventName">Event name</param> 
    public static void TriggerEvent(string eventName)
    {
        if (EventOfRightTypeExist(eventName, typeof(UnityEvent)))
            ((UnityEvent)GetEvent(eventName)).Invoke();
    }

    /// <summary>
    /// Trigger event with single param
    /// </summary> 
    /// <param name="eventName">Event name</param> 
    /// <param name="param">Event param</param> 
    public static void TriggerEvent<T>(string eventName, T param)
    {
        if (EventOfRightTypeExist(eventName, typeof(UnitySingleParamEvent<T>)))
            ((UnitySingleParamEvent<T>)GetEvent(eventName)).Invoke(param);
    }

    /// <summary>
    /// Trigger event with two params
    /// </summary> 
    /// <param name="eventName">Event name</param> 
    /// <param name="param">Event param</param> 
    /// <param name="secondParam">Event second param</param> 
    public static void TriggerEvent<T0, T1>(string eventName, T0 param, T1 secondParam)
    {
        if (EventOfRightTypeExist(eventName, typeof(UnityDoubleParamEvent<T0, T1>)))
            ((UnityDoubleParamEvent<T0, T1>)GetEvent(eventName)).Invoke(param, secondParam);
    }

    #endregion

    #region Private methods

    /// <summary>
    /// Without an Instance the event is dropped silently, so listeners added before the singleton
    /// exists are lost.
    /// </summary>
    private static void AddEvent(string eventName, object thisEvent)
    {
        if (Instance == null)
            return;

        // Add throws on a duplicate key; callers only reach here when the name is absent.
        Instance._events.Add(eventName, thisEvent);
    }

    private static object GetEvent(string eventName)
    {
        if (Instance == null)
            return null;

        try
        {
            return Instance._events[eventName];
        }
        catch (KeyNotFoundException)
        {
            return null;
        }
    }

    /// <summary>
    /// Returns false for an unknown name, so triggering or removing an unregistered event does
    /// nothing; throws if the type differs.
    /// </summary>
    private static bool EventOfRightTypeExist(string eventName, Type targetType)
    {
        var source = GetEvent(eventName);
        if (source == null)
            return false;

        var sourceType = source.GetType();
        if (sourceType != targetType)
            throw new Exception(string.Format(_WRONG_EVENT_TYPE_EXCEPTION, eventName, sourceType));

        return true;
    }

    #endregion
}

/// <summary>
/// Concrete subclasses, because the generic UnityEvent types are abstract.
/// </summary>
public class UnitySingleParamEvent<T> : UnityEvent<T> { }

public class UnityDoubleParamEvent<T0, T1> : UnityEvent<T0, T1> { }
