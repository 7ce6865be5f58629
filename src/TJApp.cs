/*
 * Exposes the app manager's channel through a static property.
 */
using VELMENEX.DevKit.APP;
using UnityEngine;

/// <summary>
/// 应用
/// </summary>
public class TJApp
{
    public static string channel
    {
        get
        {
            return Manager.instance.channel;
        }
    }
}
