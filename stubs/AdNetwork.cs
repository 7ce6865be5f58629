// Stand-in for an ad network (not available here): a TJAds.Api that answers as a network would,
// with what is ready per type, its counter and whether it fills set on the component.
using UnityEngine;
using VELMENEX.DevKit;

namespace Stubs
{
    public class AdNetwork : TJAds.Api
    {
        public bool[] ready = { true, true, true, true, true };
        public float counter = 1f;
        public bool fills = true;
        public int shown;
        public bool bannerShown;

        public override float AdsCounter(TJAds.Type type)
        {
            return counter;
        }

        public override bool ADReady(TJAds.Param param, TJAds.Type type)
        {
            return ready[(int)type];
        }

        /// <summary>
        /// Shown, then the reward for a reward ad, then closed; a banner stays until RemoveAD.
        /// </summary>
        public override void ShowAD(TJAds.Param param, TJAds.Type type)
        {
            Debug.Log(name + " ShowAD " + type + (fills ? "" : ": no fill"));
            if (!fills)
            {
                param.cbi.Run(EventType.没有广告);
                return;
            }
            shown++;
            param.cbi.Run(EventType.曝光);
            if (type == TJAds.Type.banner)
            {
                bannerShown = true;
                return;
            }
            if (type != TJAds.Type.normal)
            {
                param.cbi.Run(EventType.发放奖励);
            }
            param.cbi.Run(EventType.关闭);
        }

        public override void RemoveAD(TJAds.Param param, TJAds.Type type)
        {
            Debug.Log(name + " RemoveAD " + type);
            bannerShown = false;
        }
    }
}
