using System;
using System.Linq;
using Stubs;
using UnityEngine;
using VELMENEX.DevKit;
using VELMENEX.DevKit.APP;
using Xunit;

/// <summary>The kit's jobs, through its public calls with the stand-in providers on TJDK.GO.</summary>
public class KitTests : Fresh
{
    static AdNetwork Network(float counter = 1, bool fills = true)
    {
        var ads = TJDK.GO.AddComponent<AdNetwork>();
        ads.counter = counter;
        ads.fills = fills;
        return ads;
    }

    /// <summary>
    /// Registers one handler per EventType that appends the type's name, so the returned reader
    /// lists events in firing order, e.g. "曝光 关闭" for a show that is then closed.
    /// </summary>
    static (TJAds.Param param, Func<string> events) Watched(bool extraAd = false)
    {
        var param = new TJAds.Param { extraAd = extraAd };
        var seen = "";
        foreach (EventType type in Enum.GetValues(typeof(EventType)))
        {
            param.cbi.Add(type, () => seen += type + " ");
        }
        return (param, () => seen.Trim());
    }

    [Fact]
    public void Ads_ShowNormal_TriesTheLeastExposedProviderFirst_WeightedByItsCounter()
    {
        Kit();
        var often = Network(1);
        var rarely = Network(3);
        Assert.True(TJAds.NormalReady(new TJAds.Param()));
        // Over four shows the counter-1 provider takes three and the counter-3 provider one.
        for (int i = 0; i < 4; i++)
        {
            TJAds.ShowNormal(new TJAds.Param());
        }
        Assert.Equal((3, 1), (often.shown, rarely.shown));
    }

    [Fact]
    public void Ads_CounterZeroGoesFirst_MinusOneLast_AndANoAdFallsToTheNext()
    {
        Kit();
        // Added first but with counter −1, this provider comes last; counter 0 goes ahead of
        // counter 1.
        var last = Network(-1);
        var first = Network(0, fills: false);
        var next = Network(1);
        var (param, events) = Watched();
        // The counter-0 provider has no ad, so the show falls to the counter-1 provider, which
        // fires exposure and close once each.
        TJAds.ShowNormal(param);
        Assert.Equal((0, 1, 0), (first.shown, next.shown, last.shown));
        Assert.Equal("曝光 关闭", events());

        // With no provider filling, the only event fired is the no-ad one.
        next.fills = last.fills = false;
        (param, events) = Watched();
        TJAds.ShowNormal(param);
        Assert.Equal("没有广告", events());
    }

    [Fact]
    public void Ads_Reward_TriesReward1Then2Then3_ThenNoAd_AndAnInterstitialAfterClose()
    {
        Kit();
        var ads = Network();
        // With extraAd set, the close is followed by one more show, so the provider counts two.
        ads.ready = new[] { true, true, false, false, true };
        var (param, events) = Watched(extraAd: true);
        Assert.True(TJAds.RewardReady(param));
        TJAds.ShowReward(param);
        Assert.Equal("曝光 发放奖励 关闭", events());
        Assert.Equal(2, ads.shown);

        // With these ready flags RewardReady is false and the show gives only the no-ad event.
        ads.ready = new[] { true, true, false, false, false };
        (param, events) = Watched();
        Assert.False(TJAds.RewardReady(param));
        TJAds.ShowReward(param);
        Assert.Equal("没有广告", events());
    }

    [Fact]
    public void Ads_OffMobile_RewardIsGrantedAtOnce_AndNothingIsShown()
    {
        Kit();
        // On the Linux player the reward fires at once, and normal and banner calls fire nothing.
        Application.platform = RuntimePlatform.LinuxPlayer;
        var ads = Network();
        var (param, events) = Watched();
        TJAds.ShowReward(param);
        TJAds.ShowNormal(param);
        TJAds.ShowBanner(param);
        Assert.Equal("发放奖励", events());
        Assert.Equal(0, ads.shown);
    }

    [Fact]
    public void Ads_ANewBannerRemovesTheLast_AndRemoveBannerHidesIt()
    {
        Kit();
        var first = Network(0);
        TJAds.ShowBanner(new TJAds.Param());
        Assert.True(first.bannerShown);
        var second = Network(0);
        // The first provider's banner is marked not ready, so the second one serves the new
        // banner.
        first.ready[(int)TJAds.Type.banner] = false;
        TJAds.ShowBanner(new TJAds.Param());
        Assert.Equal((false, true), (first.bannerShown, second.bannerShown));
        TJAds.RemoveBanner(new TJAds.Param());
        Assert.False(second.bannerShown);
    }

    [Fact]
    public void Ads_RatioToCounter_ClampsAndReadsTheConfig()
    {
        // The asserted pairs agree with r / (1 − r): 0.5 gives 1 and 0.75 gives 3; below 0 gives
        // 0, and 1 or more gives −1.
        Assert.Equal(1f, TJAds.Ratio2Counter(0.5f));
        Assert.Equal(3f, TJAds.Ratio2Counter(0.75f));
        Assert.Equal(0f, TJAds.Ratio2Counter(-2f));
        Assert.Equal(-1f, TJAds.Ratio2Counter(1f));
        Assert.Equal(-1f, TJAds.Ratio2Counter(5f));
        // CfgRatio2Counter reads the ratio saved under the type's name and converts it the same
        // way.
        TJCfg.SetAdsRatio("reward2", 0.75f);
        Assert.Equal(3f, TJAds.CfgRatio2Counter(TJAds.Type.reward2));
    }

    [Fact]
    public void Config_RatiosDefaultAndClamp_ModulesAreOnUnlessOff()
    {
        // An unset ratio reads 0.5; set ratios are clamped to 0..1.
        Assert.Equal(0.5f, TJCfg.GetAdsRatio("never-set"));
        TJCfg.SetAdsRatio("banner", 1.5f);
        TJCfg.SetAdsRatio("normal", -1f);
        Assert.Equal((1f, 0f), (TJCfg.GetAdsRatio("banner"), TJCfg.GetAdsRatio("normal")));
        // Only the exact lowercase "off" turns a module off: "OFF" leaves yixin on, as does a name
        // never set.
        TJCfg.SetModuleState("gdt", "off");
        TJCfg.SetModuleState("yixin", "OFF");
        Assert.False(TJCfg.GetModuleState(TJCfg.ModuleType.gdt));
        Assert.True(TJCfg.GetModuleState(TJCfg.ModuleType.yixin));
        Assert.True(TJCfg.GetModuleState("never-set"));
    }

    [Fact]
    public void Config_WaitForData_HeldUntilTheProviderAnswers_AndAThrowingActionDoesNotStopTheRest()
    {
        Kit();
        // Config is marked unloaded and a RemoteConfig provider is added, so actions queue until
        // an Engine step lets it answer.
        TJCfg.config = false;
        TJDK.GO.AddComponent<RemoteConfig>().adOpen = true;
        var ran = "";
        TJCfg.WaitForData(() => ran += "a");
        TJCfg.WaitForData(() => throw new InvalidOperationException("bad action"));
        TJCfg.WaitForData(() => ran += "b");
        Assert.Equal("", ran);
        Engine.Step();
        // Queued actions run in order; the throwing one is logged, b still runs, and adOpen takes
        // the provider's value.
        Assert.Equal("ab", ran);
        Assert.True(TJCfg.adOpen);
        Assert.Contains("bad action", log.ToString());

        // On a new TJDK.GO without a RemoteConfig, actions run at once, and so does one registered
        // from inside another.
        Kit();
        TJCfg.config = false;
        TJCfg.WaitForData(() => ran += "c");
        Assert.Equal("abc", ran);

        var chained = false;
        TJCfg.WaitForData(() => { ran += "d"; if (!chained) { chained = true; TJCfg.WaitForData(() => ran += "e"); } });
        Assert.Equal("abcde", ran);
    }

    /// <summary>
    /// An analytics provider whose Event always throws.
    /// </summary>
    class Throwing : TJGsa.Api
    {
        public override void Event(TJGsa.Param param) => throw new InvalidOperationException("provider down");
    }

    [Fact]
    public void Analytics_EachCallReachesEveryProvider_ThoughOneThrows()
    {
        Kit();
        // The throwing provider is added ahead of Analytics; every call must still reach
        // Analytics, seen in its log lines.
        TJDK.GO.AddComponent<Throwing>();
        TJDK.GO.AddComponent<Analytics>();
        TJSDKBase.Instance.AnalyzeEvent("shop", null);
        var param = new TJGsa.Param { id = "level1" };
        TJGsa.EventBegin(param);
        TJGsa.EventEnd(param);
        TJGsa.LevelStart(param);
        TJGsa.LevelFinish(param);
        TJGsa.LevelFail(param);
        Assert.Contains("provider down", log.ToString());
        foreach (var line in new[] { "Event shop", "EventBegin level1", "EventEnd level1", "LevelStart level1", "LevelFinish level1", "LevelFail level1" })
        {
            Assert.Contains("Analytics " + line, log.ToString());
        }
    }

    [Fact]
    public void CallbackInfo_AddSetCloneRun_AThrowingHandlerDoesNotStopTheRest()
    {
        var cbi = new CallbackInfo();
        var ran = "";
        // Running an event with no handlers does nothing.
        cbi.Run(EventType.关闭);
        cbi.Add(EventType.关闭, () => ran += "a");
        cbi.Add(EventType.关闭, () => throw new InvalidOperationException("bad handler"));
        cbi.Add(EventType.关闭, () => ran += "b");
        // The clone keeps a, the throwing handler and b; Set then replaces cbi's handlers with c
        // alone, so cbi adds c and the clone a then b: "cab".
        var clone = cbi.Clone();
        cbi.Set(EventType.关闭, () => ran += "c");
        cbi.Run(EventType.关闭);
        clone.Run(EventType.关闭);
        Assert.Equal("cab", ran);
        Assert.Contains("bad handler", log.ToString());
    }

    [Fact]
    public void CallbackManager_GetReturnsWhatSetStored_UnknownOrOlderThan300sIsEmpty()
    {
        Kit();
        var ran = false;
        var cbi = new CallbackInfo();
        cbi.Add(EventType.发放奖励, () => ran = true);
        var key = CallbackManager.Set(cbi);
        Assert.Same(cbi, CallbackManager.Get(key));
        // An unknown key gives an empty info, not null.
        Assert.NotNull(CallbackManager.Get("unknown"));

        // After 301 seconds a new Set call leaves the old key giving an info without the handler,
        // so the reward handler never runs.
        Time.unscaledTime += 301;
        CallbackManager.Set(null);
        CallbackManager.Get(key).Run(EventType.发放奖励);
        Assert.False(ran);
    }

    [Fact]
    public void App_StoreUrlPerPlatform_AndTheChannel()
    {
        Kit();
        var manager = TJDK.GO.AddComponent<Manager>();
        manager.appid = "42";
        manager.channel = "store";
        Application.identifier = "com.example.bike";
        // On Android the address is the Play store page for the identifier, on iPhone the App
        // Store page for appid, and on other players a fixed fallback page.
        Assert.Equal("https://play.google.com/store/apps/details?id=com.example.bike", Manager.AppUrl);
        Application.platform = RuntimePlatform.IPhonePlayer;
        Assert.Equal("https://itunes.apple.com/app/id42", Manager.AppUrl);
        Application.platform = RuntimePlatform.LinuxPlayer;
        Assert.Equal("https://www.baidu.com/", Manager.AppUrl);
        // TJApp.channel reads the channel set on the Manager.
        Assert.Equal("store", TJApp.channel);
    }
}
