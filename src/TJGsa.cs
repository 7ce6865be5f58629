/*
 * Sends analytics calls to every registered analytics provider. Each static method fetches the
 * initialized Api components and calls the matching virtual method on each one with the same
 * Param. Providers override only the hooks they need, since the base methods do nothing. An
 * exception from one provider is logged and the loop moves on, so one failing provider does not
 * stop the others from receiving the call.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Gsa分析
/// </summary>
public class TJGsa
{
    public class Param
    {
        public string id;
        /// <summary>
        /// Event attributes. The dictionary is created empty, so it is non-null unless a caller
        /// replaces it.
        /// </summary>
        public Dictionary<string, string> dic = new Dictionary<string, string>();
    }

    public class Api : VELMENEX.DevKit.KBI<Api>
    {
        public virtual void Event(Param param) { }
        public virtual void EventBegin(Param param) { }
        public virtual void EventEnd(Param param) { }
        public virtual void LevelStart(Param param) { }
        public virtual void LevelFinish(Param param) { }
        public virtual void LevelFail(Param param) { }
    }
    public static void Event(Param param)
    {
        // Looked up on every call instead of being cached between calls.
        var apis = VELMENEX.DevKit.TJDK.GetComponentsWithInit<TJGsa.Api>();
        foreach (var item in apis)
        {
            try
            {
                item.Event(param);
            }
            catch (System.Exception exp)
            {
                Debug.LogException(exp);
            }
        }
    }
    /// <summary>
    /// Begin and End are separate hooks, and pairing them is left to the caller and to each
    /// provider.
    /// </summary>
    public static void EventBegin(Param param)
    {
        var apis = VELMENEX.DevKit.TJDK.GetComponentsWithInit<TJGsa.Api>();
        foreach (var item in apis)
        {
            try
            {
                item.EventBegin(param);
            }
            catch (System.Exception exp)
            {
                Debug.LogException(exp);
            }
        }
    }
    public static void EventEnd(Param param)
    {
        var apis = VELMENEX.DevKit.TJDK.GetComponentsWithInit<TJGsa.Api>();
        foreach (var item in apis)
        {
            try
            {
                item.EventEnd(param);
            }
            catch (System.Exception exp)
            {
                Debug.LogException(exp);
            }
        }
    }
    /// <summary>
    /// Level start, finish and fail each go to their own hook with the same try-and-log pattern.
    /// </summary>
    public static void LevelStart(Param param)
    {
        var apis = VELMENEX.DevKit.TJDK.GetComponentsWithInit<TJGsa.Api>();
        foreach (var item in apis)
        {
            try
            {
                item.LevelStart(param);
            }
            catch (System.Exception exp)
            {
                Debug.LogException(exp);
            }
        }
    }
    public static void LevelFinish(Param param)
    {
        var apis = VELMENEX.DevKit.TJDK.GetComponentsWithInit<TJGsa.Api>();
        foreach (var item in apis)
        {
            try
            {
                item.LevelFinish(param);
            }
            catch (System.Exception exp)
            {
                Debug.LogException(exp);
            }
        }
    }
    public static void LevelFail(Param param)
    {
        var apis = VELMENEX.DevKit.TJDK.GetComponentsWithInit<TJGsa.Api>();
        foreach (var item in apis)
        {
            try
            {
                item.LevelFail(param);
            }
            catch (System.Exception exp)
            {
                Debug.LogException(exp);
            }
        }
    }
}
