using UnityEngine;

/// <summary>
/// Counts of unlocked bikes and themes, kept across starts.
/// </summary>
public class StatsManager : MonoBehaviour {
    public static int unlockedBikes;
    public static int unlockedThemes;

    void Awake() {
        unlockedBikes = PlayerPrefs.GetInt("UNLOCKEDBIKES");
        unlockedThemes = PlayerPrefs.GetInt("UNLOCKEDTHEMES");
    }

    public void SaveStats() {
        PlayerPrefs.SetInt("UNLOCKEDBIKES", unlockedBikes);
        PlayerPrefs.SetInt("UNLOCKEDTHEMES", unlockedThemes);
    }
}
