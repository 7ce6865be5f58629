/*
 * Declares app-level service bases: a manager that holds the app id and channel and builds a store
 * link for each platform, plus abstract hooks for showing a message, recommending an app and
 * adding a background listener.
 */
using UnityEngine;
using System;


namespace VELMENEX.DevKit.APP
{
    public class Manager : KBI<Manager>
    {
        public string appid;
        public string channel;

        public static string AppUrl
        {
            get
            {
                switch (Application.platform)
                {
                    case RuntimePlatform.IPhonePlayer:
                        // iOS links use the configured appid, Android links use the running
                        // package identifier instead, and other platforms get a fixed fallback
                        // address.
                        return "https://itunes.apple.com/app/id" + instance.appid;
                    case RuntimePlatform.Android:
                        return "https://play.google.com/store/apps/details?id=" + Application.identifier;
                    default:
                        return "https://www.baidu.com/";
                }
            }
        }
    }

    /// <summary>
    /// 显示消息
    /// </summary>
    public abstract class AShowMessage : KBI<AShowMessage>
    {
        /// <summary>
        /// 显示消息
        /// </summary>
        public abstract void ShowMessage(string msg);
    }

    /// <summary>
    /// 推荐给朋友
    /// </summary>
    public abstract class AReviewApp : KBI<AReviewApp>
    {
        /// <summary>
        /// 推荐一个应用
        /// </summary>
        public abstract void ReviewApp(string appid);
    }

    public abstract class AAddBackgroundListener : KBI<AAddBackgroundListener>
    {
        public abstract void AddBackgroundListener(Action a);
    }
}
