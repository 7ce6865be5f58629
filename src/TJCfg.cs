/*
 * Holds static configuration: per-ad-type ratios that default to 0.5, on/off states for named
 * modules, and a queue of actions waiting for configuration data. WaitForData queues its action
 * and flushes the whole queue once the config flag is true or no config provider is registered;
 * otherwise the actions wait for a later call that meets the condition.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 配置
/// </summary>
public class TJCfg {
    public class Api : VELMENEX.DevKit.KBI<Api> { }

    //是否有返回了config状态
    public static bool config = false;
    /// 广告是否开启，包推两个。
    public static bool adOpen = false;
    static Dictionary<string, float> adsRatios = new Dictionary<string, float>();
    static Dictionary<string, string> moduleStates = new Dictionary<string, string>();
    static List<Action> waitForDataList = new List<Action>();
    public enum ModuleType
    {
        hutui,
        wugan,
        lockscreen,
        gdt,
        yixin
    }
    public static float GetAdsRatio(string type)
    {
        if (adsRatios.ContainsKey(type))
        {
            return adsRatios[type];
        }
        return 0.5f;
    }
    public static void SetAdsRatio(string type, float ratio)
    {
        adsRatios[type] = Mathf.Clamp01(ratio);
    }
    public static bool GetModuleState(ModuleType type)
    {
        return GetModuleState(type.ToString());
    }
    /// <summary>
    /// A module counts as on unless its stored state is exactly "off", and unknown modules count as
    /// on.
    /// </summary>
    public static bool GetModuleState(string type)
    {
        if (moduleStates.ContainsKey(type))
        {
            return moduleStates[type] != "off";
        }
        return true;
    }
    public static void SetModuleState(string type, string state)
    {
        moduleStates[type] = state;
    }
    public static void WaitForData(Action action)
    {
        if (action != null)
        {
            waitForDataList.Add(action);
        }
        var apis = VELMENEX.DevKit.TJDK.GetComponentsWithInit<TJCfg.Api>();
        if (config || apis.Length < 1)
        {
            // The queue is copied and cleared before running. An exception from one action is
            // logged and the remaining actions still run.
            var items = waitForDataList.ToArray();
            waitForDataList.Clear();
            foreach (var item in items)
            {
                try
                {
                    item();
                }
                catch (Exception exp)
                {
                    Debug.LogException(exp);
                }
            }
        }
    }

}
