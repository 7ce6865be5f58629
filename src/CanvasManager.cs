using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Switches between screens by making exactly one canvas group visible and interactive.
/// </summary>
public class CanvasManager : MonoBehaviour {

    //Canvas Groups
    [Header("Canvas Groups")]
    public CanvasGroup MENU_CG; //menu canvas group
    public CanvasGroup SHOP_CG; //shop canvas group
    public CanvasGroup GAME_CG; //gameCanvas canvas group
    public CanvasGroup PAUSE_CG; //pauseGame canvas group
    public CanvasGroup SETTINGS_CG; //settings canvas group
    public CanvasGroup STATS_CG; //stats canvas group

    //Tutorial
    [Header("Tutorial")]
    public CanvasGroup TUTORIAL_CG;

    // Start is called before the first frame update
    void Start() {
    }

    // Update is called once per frame
    void Update() {
    }

    //Canvas Group Changers
    public void SetTutorialCG() {
        // Hiding everything first guarantees no two screens are visible or clickable at once.
        DisableAllCG();
        EnableCG(TUTORIAL_CG);
    }

    public void SetMenuCG() {
        DisableAllCG();
        EnableCG(MENU_CG);
    }

    public void SetShopCG() {
        DisableAllCG();
        EnableCG(SHOP_CG);
    }

    public void SetGameCG() {
        DisableAllCG();
        EnableCG(GAME_CG);
    }

    public void SetSettingsCG() {
        DisableAllCG();
        EnableCG(SETTINGS_CG);
    }

    public void SetPauseCG() {
        DisableAllCG();
        EnableCG(PAUSE_CG);
    }

    public void SetStatsCG() {
        DisableAllCG();
        EnableCG(STATS_CG);
    }

    //CG ACTIVATORS / DESACTIVATORS
    void EnableCG(CanvasGroup cg) {
        cg.alpha = 1;
        cg.interactable = true;
        cg.blocksRaycasts = true;
    }

    void DisableCG(CanvasGroup cg) {
        cg.alpha = 0;
        cg.interactable = false;
        cg.blocksRaycasts = false;
    }

    /// <summary>
    /// Every group set up in this class must be listed here, or it stays visible after a screen
    /// change.
    /// </summary>
    void DisableAllCG() {
        DisableCG(MENU_CG);
        DisableCG(SHOP_CG);
        DisableCG(GAME_CG);
        DisableCG(SETTINGS_CG);
        DisableCG(PAUSE_CG);
        DisableCG(STATS_CG);
        DisableCG(TUTORIAL_CG);
    }
}
