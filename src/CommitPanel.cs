using UnityEngine;
using VELMENEX.DevKit.APP;

/// <summary>
/// Review panel: the review button opens the store page, and the next start grants the reward once.
/// </summary>
public class CommitPanel : MonoBehaviour {
    public static bool HasCommit {
        get { return PlayerPrefs.GetInt("HasCommit") == 1; }
        set { PlayerPrefs.SetInt("HasCommit", value ? 1 : 0); }
    }

    public static bool HasGetReward {
        get { return PlayerPrefs.GetInt("HasGetReward") == 1; }
        set { PlayerPrefs.SetInt("HasGetReward", value ? 1 : 0); }
    }

    public void OnClickReview() {
        Application.OpenURL(Manager.AppUrl);
        HasCommit = true;
    }
}
