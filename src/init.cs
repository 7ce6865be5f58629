using UnityEngine;

public class init : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {
        // Logs the kit's GO value at startup.
        Debug.Log(VELMENEX.DevKit.TJDK.GO);
    }

    // Update is called once per frame
    void Update()
    {

    }
}
