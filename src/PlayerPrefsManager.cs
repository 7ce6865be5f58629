using UnityEngine;

/// <summary>
/// Saved values: best score, gems, and which bikes and themes are bought (1 once bought).
/// </summary>
public class PlayerPrefsManager : MonoBehaviour {
    const string BestScoreKey = "BESTSCORE";
    const string GemsKey = "GEMS";

    public int LoadBestScore() {
        return PlayerPrefs.GetInt(BestScoreKey);
    }

    public void SaveBestScore(int score) {
        PlayerPrefs.SetInt(BestScoreKey, score);
    }

    public int LoadGems() {
        return PlayerPrefs.GetInt(GemsKey);
    }

    public void SaveGems(int gems) {
        StaticMethed_SaveGems(gems);
    }

    public static void StaticMethed_SaveGems(int gems) {
        PlayerPrefs.SetInt(GemsKey, gems);
    }

    public int LoadBikePurchased(int index) {
        return PlayerPrefs.GetInt("BIKE" + index);
    }

    public void SaveBikePurchased(int index) {
        PlayerPrefs.SetInt("BIKE" + index, 1);
    }

    public int LoadThemePurchased(int index) {
        return PlayerPrefs.GetInt("THEME" + index);
    }

    public void SaveThemePurchased(int index) {
        PlayerPrefs.SetInt("THEME" + index, 1);
    }
}
