/*
 * Chooses which ad provider shows an ad. Every registered provider Api is asked whether it is
 * ready, the ready ones are sorted by a per-provider display count kept in a static dictionary,
 * and the lowest count is tried first. When a provider reports no ad, the next one in the sorted
 * list is tried, and once the list is empty the caller's no-ad callback runs. The banner,
 * interstitial and reward calls act only on iPhone and Android, and rewards fall back through
 * three reward slots in turn.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 广告
/// </summary>
public class TJAds
{
    /// <summary>
    /// Display counts keyed as "type:instanceId", for example "normal:1234", and read and written
    /// only through AdsCount.count.
    /// </summary>
    static Dictionary<string, float> AdsDic = new Dictionary<string, float>();
    public enum Type
    {
        /// <summary>
        /// banner广告
        /// </summary>
        banner,
        /// <summary>
        /// 插页广告
        /// </summary>
        normal,
        /// <summary>
        /// 视频广告 第一个视频
        /// </summary>
        reward1,
        /// <summary>
        /// 视频广告 第二个视频
        /// </summary>
        reward2,
        /// <summary>
        /// 视频广告 第三个视频
        /// </summary>
        reward3
    }
    public enum Place
    {
        LEFT = 3,
        RIGHT = 5,
        CENTER = 17,
        TOP = 48,
        BOTTOM = 80
    }
    public class Param
    {
        public string id;
        public Place place;
        public CallbackInfo cbi = new CallbackInfo();
        public bool extraAd = true;
    }
    public static float CfgRatio2Counter(Type type)
    {
        return Ratio2Counter(TJCfg.GetAdsRatio(type.ToString()));
    }
    /// <summary>
    /// Maps a ratio clamped to [0,1] to r/(1-r). A ratio of 0.5 gives 1, 0.75 gives 1/0.25 - 1 = 3,
    /// and 0 gives 0; a ratio of 1 gives -1.
    /// </summary>
    public static float Ratio2Counter(float ratio)
    {
        ratio = Mathf.Clamp01(ratio);
        if (ratio < 1)
        {
            return 1 / (1 - ratio) - 1;
        }
        return -1;
    }
    /// 
    /// 平台广告api
    /// 
    public class Api : VELMENEX.DevKit.KBI<Api>
    {
        public virtual float AdsCounter(Type type)
        {
            return 1f;
        }
        public virtual bool ADReady(Param param, Type type)
        {
            return false;
        }
        public virtual void ShowAD(Param param, Type type)
        {

        }
        public virtual void RemoveAD(Param param, Type type)
        {

        }
    }
    private class AdsCount
    {
        string type;
        public Api ads;
        public AdsCount(string type, Api ads)
        {
            this.type = type;
            this.ads = ads;
        }
        /// <summary>
        /// A missing key reads as 0, so a provider starts at zero until it is shown or pinned.
        /// </summary>
        public float count
        {
            get
            {
                var key = type + ":" + ads.GetInstanceID();
                if (AdsDic.ContainsKey(key))
                {
                    return AdsDic[key];
                }
                return 0;
            }
            set
            {
                var key = type + ":" + ads.GetInstanceID();
                AdsDic[key] = value;
            }
        }
    }

    /// <summary>
    /// 第一步：获取并计算并注入源广告对象列表
    /// </summary>
    private static List<AdsCount> ReadyAds(Param param, Type type)
    {
        var apis = VELMENEX.DevKit.TJDK.GetComponentsWithInit<Api>();
        var readies = new List<AdsCount>();
        foreach (var ads in apis)
        {
            var ready = ads.ADReady(param, type);
            Debug.LogWarning(ads.GetType() + " ready = " + ready);
            if (ready)
            {
                var info = new AdsCount(type.ToString(), ads);
                var counter = ads.AdsCounter(type);
                // A counter of 0 pins the count to -1 so the provider sorts first, and -1 pins it
                // to 999 so it sorts last. Any other counter leaves the stored count as it is.
                if (counter == 0)
                {
                    info.count = -1;
                }
                else if (counter == -1)
                {
                    info.count = 999;
                }
                readies.Add(info);
            }
        }
        return readies;
    }
    /// <summary>
    /// 第二步：排序并注入广告播放计数
    /// </summary>
    static void ShowAds(Param param, Type type)
    {
        var readies = ReadyAds(param, type);
        // Sorts ascending by count, so the least-shown provider comes first. List.Sort is not
        // stable, so ties can end up in either order.
        readies.Sort((a, b) =>
        {
            if (a.count > b.count)
            {
                return 1;
            }
            if (a.count < b.count)
            {
                return -1;
            }
            return 0;
        });
        foreach (var item in readies)
        {
            Debug.LogWarning(item.ads.GetType() + " = " + item.count);
        }

        QueueShowAd(readies, param, type);
    }

    /// <summary>
    /// 第三步：队列式播放广告并在无广告回调事件中队列式播放下一条广告
    /// </summary>
    private static void QueueShowAd(List<AdsCount> readies, Param param, Type type)
    {
        if (readies.Count > 0)
        {
            var info = readies[0];
            readies.RemoveAt(0);
            // Saved so the no-ad handler can put param.cbi back to this value before it tries the
            // next provider.
            var callback = param.cbi.Clone();
            param.cbi.Add(VELMENEX.DevKit.EventType.曝光, () =>
            {
                var counter = info.ads.AdsCounter(type);
                // Each exposure raises the count by the provider's counter, or by 999 when the
                // counter is negative; for example, counter 3 moves a count of 1 to 4.
                info.count += (counter < 0) ? 999 : counter;
                Debug.LogWarning(info.ads.GetType() + " 曝光 counter = " + counter);
            });
            // On no ad, restore the saved callbacks and recurse with the remaining list. When the
            // list is empty, the else branch runs the no-ad event on those callbacks.
            param.cbi.Set(VELMENEX.DevKit.EventType.没有广告, () =>
            {
                param.cbi = callback;
                QueueShowAd(readies, param, type);
            });
            Debug.LogWarning(info.ads.GetType() + " show ad");
            switch (type)
            {
                case Type.banner:
                    // Overwritten by each provider tried, so RemoveBanner targets the one tried
                    // last.
                    lastBannerApi = info.ads;
                    break;
            }
            info.ads.ShowAD(param, type);
        }
        else
        {
            Debug.LogWarning(type + " no ads");
            param.cbi.Run(VELMENEX.DevKit.EventType.没有广告);
        }
    }
    static Api lastBannerApi;
    public static void ShowBanner(Param param)
    {
        Debug.LogWarning("TJAds.ShowBanner");
        switch (Application.platform)
        {
            case RuntimePlatform.IPhonePlayer:
            case RuntimePlatform.Android:
                RemoveBanner(param);
                ShowAds(param, Type.banner);
                break;
        }
    }
    public static void RemoveBanner(Param param)
    {
        Debug.LogWarning("TJAds.RemoveBanner");
        if (lastBannerApi != null)
        {
            lastBannerApi.RemoveAD(param, Type.banner);
            lastBannerApi = null;
        }
    }
    public static bool NormalReady(Param param)
    {
        return ReadyAds(param, Type.normal).Count > 0;
    }
    public static void ShowNormal(Param param)
    {
        Debug.LogWarning("TJAds.ShowNormal");
        switch (Application.platform)
        {
            case RuntimePlatform.IPhonePlayer:
            case RuntimePlatform.Android:
                ShowAds(param, Type.normal);
                break;
        }
    }
    public static bool RewardReady(Param param)
    {
        // Runs a full readiness scan per slot; || stops at the first slot that has a ready
        // provider.
        return (
            ReadyAds(param, Type.reward1).Count > 0
            || ReadyAds(param, Type.reward2).Count > 0
            || ReadyAds(param, Type.reward3).Count > 0
        );
    }
    public static void ShowReward(Param param)
    {
        Debug.LogWarning("TJAds.ShowReward");
        switch (Application.platform)
        {
            case RuntimePlatform.IPhonePlayer:
            case RuntimePlatform.Android:
                // The callbacks as they were before the reward chain's handlers are attached; used
                // to report no ad after all three slots fail.
                var callback = param.cbi.Clone();
                if (param.extraAd)
                {
                    // When extraAd is true, which is the default, closing the reward ad also tries
                    // an interstitial with default parameters.
                    param.cbi.Add(VELMENEX.DevKit.EventType.关闭, () =>
                    {
                        ShowNormal(new Param());
                    });
                }
                // Nested no-ad handlers chain the slots: a failure in reward1 moves to reward2,
                // then to reward3, then to the caller's saved no-ad callback.
                param.cbi.Set(VELMENEX.DevKit.EventType.没有广告, () =>
                {
                    param.cbi.Set(VELMENEX.DevKit.EventType.没有广告, () =>
                    {
                        param.cbi.Set(VELMENEX.DevKit.EventType.没有广告, () =>
                        {
                            callback.Run(VELMENEX.DevKit.EventType.没有广告);
                        });
                        ShowAds(param, Type.reward3);
                    });
                    ShowAds(param, Type.reward2);
                });
                ShowAds(param, Type.reward1);
                break;
            default:
                // On other platforms the reward is granted at once, without showing anything.
                param.cbi.Run(VELMENEX.DevKit.EventType.发放奖励);
                break;
        }
    }
}
