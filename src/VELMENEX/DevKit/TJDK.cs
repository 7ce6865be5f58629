using UnityEngine;

namespace VELMENEX.DevKit
{
    /// <summary>
    /// The kit's GameObject, made on first use, which carries its pluggable parts.
    /// </summary>
    public class TJDK
    {
        static GameObject go;

        public static GameObject GO
        {
            get
            {
                if (go == null)
                {
                    go = new GameObject("TJDK");
                }
                return go;
            }
        }

        /// <summary>
        /// Every T on the kit's GameObject.
        /// </summary>
        public static T[] GetComponentsWithInit<T>()
        {
            return GO.GetComponents<T>();
        }
    }

    /// <summary>
    /// Base of the kit's pluggable parts: instance is the first T on TJDK.GO, null if none.
    /// </summary>
    public class KBI<T> : MonoBehaviour
    {
        public static T instance
        {
            get
            {
                return TJDK.GO.GetComponent<T>();
            }
        }
    }

    /// <summary>
    /// Ad events: shown, no ad, closed, grant reward.
    /// </summary>
    public enum EventType
    {
        曝光,
        没有广告,
        关闭,
        发放奖励
    }
}
