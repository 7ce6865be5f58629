using UnityEngine;

/// <summary>
/// Scene singleton: mInstance is the scene's T, found once and kept.
/// </summary>
public class MonoSingleMode<T> : MonoBehaviour where T : MonoBehaviour {
    static T instance;

    public static T mInstance {
        get {
            if (instance == null) {
                instance = FindObjectOfType<T>();
            }
            return instance;
        }
    }
}
