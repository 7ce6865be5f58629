using UnityEngine;

/// <summary>
/// Opens a screen by name through the canvas groups.
/// </summary>
public class SceneManager : MonoSingleMode<SceneManager> {
    public enum mSceneNameEnum { MenuPanel, GamePanel, TutorialPanel, ShopPanel, SettingPanel, StartsPanel, PausePanel }

    [Header("Managers")]
    public CanvasManager CM;

    public void Open(mSceneNameEnum sceneName, object data) {
        switch (sceneName) {
            case mSceneNameEnum.MenuPanel: CM.SetMenuCG(); break;
            case mSceneNameEnum.GamePanel: CM.SetGameCG(); break;
            case mSceneNameEnum.TutorialPanel: CM.SetTutorialCG(); break;
            case mSceneNameEnum.ShopPanel: CM.SetShopCG(); break;
            case mSceneNameEnum.SettingPanel: CM.SetSettingsCG(); break;
            case mSceneNameEnum.StartsPanel: CM.SetStatsCG(); break;
            case mSceneNameEnum.PausePanel: CM.SetPauseCG(); break;
        }
    }
}
