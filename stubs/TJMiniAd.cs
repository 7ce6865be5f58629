// Stand-in for the cross-promotion SDK (not available here): one icon at a time, each with a blank
// sprite and its own store link; FreshAdData drops the icon and FreshIcon loads the next.
using UnityEngine;

namespace BelviNia.TJAndroid.TJMiniAd
{
    public enum ADTYPE
    {
        icon
    }

    public class IconData
    {
        public Sprite iconSprite = new Sprite();
        public string url;
    }

    public class TJMain
    {
        /// <summary>Where the icons' links point; each icon adds its number.</summary>
        public static string promoUrl = "https://example.com/promo/";
        public static TJMain Instance = new TJMain();
        int count;
        IconData icon;

        public TJMain()
        {
            FreshIcon();
        }

        public bool isIconReady()
        {
            return icon != null;
        }

        public IconData GetIconData()
        {
            return icon;
        }

        public void ShowIconEvent()
        {
            Debug.Log("TJMiniAd icon shown: " + icon.url);
        }

        public void OpenIconUrl(string url)
        {
            Application.OpenURL(url ?? icon.url);
        }

        public void FreshAdData(ADTYPE type)
        {
            icon = null;
        }

        public void FreshIcon()
        {
            count++;
            icon = new IconData { url = promoUrl + count };
        }
    }
}
