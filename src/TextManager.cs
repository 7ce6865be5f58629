using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Writes the best score and gem count on the menu and the gem count on the shop.
/// </summary>
public class TextManager : MonoBehaviour {
    [Header("Menu Texts")]
    public Text T_BestScore;
    public Text T_Gems;

    [Header("Shop Texts")]
    public Text T_ShopGems;

    void Start() {
        UpdateMenuTexts();
    }

    public void UpdateMenuTexts() {
        T_BestScore.text = GameController.bestScore.ToString();
        T_Gems.text = GameController.GEMS.ToString();
    }

    public void UpdateShopTexts() {
        T_ShopGems.text = GameController.GEMS.ToString();
    }
}
