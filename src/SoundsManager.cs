using UnityEngine;

/// <summary>
/// Plays the game's sounds; found by its tag "SoundsManager".
/// </summary>
public class SoundsManager : MonoBehaviour {
    [Header("Sounds")]
    public AudioSource GemSound;
    public AudioSource UnlockedSound;

    public void PlayGemSound() {
        GemSound.Play();
    }

    public void PlayUnlockedSound() {
        UnlockedSound.Play();
    }
}
