/*
 * Keeps a static table of callback info objects under generated string keys, so a caller can store
 * one with Set, pass the returned key around, and fetch it later with Get. Each Set first drops
 * entries older than 300 seconds of unscaled time, so entries expire only when another Set runs.
 */
using UnityEngine;
using System.Collections;

public class CallbackManager : MonoBehaviour
{
    class CallbackData
    {
        public CallbackInfo callbackInfo;
        public float createTime;
        public CallbackData(CallbackInfo cbi)
        {
            // Unscaled time, so the expiry ignores changes to Time.timeScale.
            createTime = Time.unscaledTime;
            callbackInfo = cbi;
            if (callbackInfo == null)
            {
                callbackInfo = new CallbackInfo();
            }
        }
    }
    const float LifeTime = 300f;
    static Hashtable Callbacks = new Hashtable();

    public static string Set(CallbackInfo cbi)
    {
        {
            //移除过度数据
            var rmList = new System.Collections.Generic.List<object>();
            foreach (DictionaryEntry item in Callbacks)
            {
                var v = item.Value as CallbackData;
                if (Time.unscaledTime - v.createTime > LifeTime)
                {
                    rmList.Add(item.Key);
                }
            }
            foreach (var item in rmList)
            {
                Callbacks.Remove(item);
            }
        }
        var callbackData = new CallbackData(cbi);
        var key = "id" + callbackData.GetHashCode();
        Callbacks[key] = callbackData;
        return key;
    }
    public static CallbackInfo Get(string key)
    {
        // An unknown or expired key returns a new empty CallbackInfo instead of null.
        var data = Callbacks[key] as CallbackData;
        if (data == null)
        {
            return new CallbackInfo();
        }
        return data.callbackInfo;
    }
}
