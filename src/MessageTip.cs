using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows a short message for a while.
/// </summary>
public class MessageTip : MonoSingleMode<MessageTip> {
    [Header("Tip Text")]
    public Text T_Tip;
    public float showTime = 2f;

    public void ToastText(string text) {
        T_Tip.text = text;
        Invoke("HideTip", showTime);
    }

    void HideTip() {
        T_Tip.text = "";
    }
}
