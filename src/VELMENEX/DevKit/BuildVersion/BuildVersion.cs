/*
 * Logs a build banner at startup. It reads the BuildVersion text resource as JSON to get the build
 * number, appends the product name, package and version, logs the result, then destroys its own
 * GameObject.
 */
using UnityEngine.UI;
using UnityEngine;
using System;
using Newtonsoft.Json;

namespace VELMENEX.DevKit.BuildVersion
{
    public class Data
    {
        public int build;
    }

    public class Info : MonoBehaviour
    {
        public const string fileName = "BuildVersion";

        void Start()
        {
            string s = "****************BuildVersion****************\n";
            // A missing resource or bad JSON is logged, and only the build line is left out of the
            // banner.
            try
            {
                var o = Resources.Load<TextAsset>(fileName);
                var data = JsonConvert.DeserializeObject<Data>(o.text);
                s += "Build = " + data.build + "\n";
            }
            catch (Exception exp)
            {
                Debug.LogException(exp);
            }
            s += "ProductName = " + Application.productName + "\n";
            s += "PackageName = " + Application.identifier + "\n";
            s += "VersionName = " + Application.version + "\n";
            s += "********************************************";
            Debug.Log(s);
            Destroy(gameObject);
        }
    }
}
