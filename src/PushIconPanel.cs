/*
 * Shows a cross-promotion icon. On Start a coroutine waits for the icon ad to load and, if ads are
 * enabled, shows the icon image and close button, sets the sprite, reports the display and logs
 * analytics events. The close handler stops that coroutine and starts another, which hides the
 * icon and asks the ad service to refresh its icon data. HasShowPushAd is static and shared by
 * every instance, so the opening wait applies only until some panel has shown an icon.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;
using Newtonsoft.Json;

//互推
public class PushIconPanel : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so it points at whichever panel woke most recently.
    /// </summary>
    public static PushIconPanel Instance = null;

    public Image icon_image;
    public Image icon_close;

    void Awake()
    {
        Instance = this;
        Debug.Log("----------PushIconPanel-------Init-----------------");
        Debug.Log("----------PushIconPanel-------awake-----------------");
    }

    private static bool HasShowPushAd = false;

    // Use this for initialization
    void Start()
    {
        PushIconShow();
    }

    // Update is called once per frame
    void Update()
    {

    }

    //聚合互推模块
    public void PushIconShow()
    {
        Debug.Log("---------开始互推-----------");
        StartCoroutine("PushMiniIconAdShow");
    }

    IEnumerator PushMiniIconAdShow()
    {

        if (!HasShowPushAd)
        {
            // Only the first showing waits three seconds; once the static flag is true, later runs
            // skip this wait.
            yield return new WaitForSeconds(3f);
        }

        if (!BelviNia.TJAndroid.TJMiniAd.TJMain.Instance.isIconReady())
        {
            // One extra two-second wait; if the icon is still not ready afterwards, the else
            // branch below only logs and nothing is shown.
            yield return new WaitForSeconds(2f);
        }


        if (TJCfg.adOpen)
        {
            if (BelviNia.TJAndroid.TJMiniAd.TJMain.Instance.isIconReady())
            {
                Debug.Log("-----------互推Icon准备好--------------");
                HasShowPushAd = true;
                icon_image.enabled = true;
                icon_close.enabled = true;

                icon_image.sprite = BelviNia.TJAndroid.TJMiniAd.TJMain.Instance.GetIconData().iconSprite;

                BelviNia.TJAndroid.TJMiniAd.TJMain.Instance.ShowIconEvent();

                TJSDKBase.Instance.AnalyzeEvent("Ad_Push", null);

                //添加新的统计打点  10-23
                TJSDKBase.Instance.AnalyzeEvent("ad_Push", null);
            }
            else
            {
                Debug.Log("-------------互推Icon 没有准备好----------");
            }
        }

    }
    //推送打开url
    public void PushIconClickUrl()
    {
        Debug.Log("------打开互推的链接---------");

        BelviNia.TJAndroid.TJMiniAd.TJMain.Instance.OpenIconUrl(null);

    }

    public void PushIconClose()
    {
        if (TJCfg.adOpen)
        {
            StopCoroutine("PushMiniIconAdShow");
            StartCoroutine("PushIconDelayClose");
        }
    }

    IEnumerator PushIconDelayClose()
    {
        yield return new WaitForSeconds(0.1f);
        // If the icon was never shown, wait two more seconds before hiding it and refreshing.
        if (!icon_image.enabled)
        {
            yield return new WaitForSeconds(2f);
        }
        Debug.Log("-------互推结束--------------------------");
        //策略推送关闭
        icon_image.enabled = false;
        icon_close.enabled = false;

        //关闭自动推送和autorefresh

        BelviNia.TJAndroid.TJMiniAd.TJMain.Instance.FreshAdData(BelviNia.TJAndroid.TJMiniAd.ADTYPE.icon);
        BelviNia.TJAndroid.TJMiniAd.TJMain.Instance.FreshIcon();

        icon_image.enabled = false;
        icon_close.enabled = false;
    }
}
