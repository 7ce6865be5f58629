/*
 * Drives the tutorial hint text and its closing fade. While the game is in its tutorial state, a
 * tap in the THROTTLE, FLIP or END phase sets the time scale to 1.3, and the hint text follows the
 * static phase. In the END phase a tap starts a coroutine that fades a black overlay in, calls Die
 * once the overlay passes half opacity, holds for two seconds, then fades the overlay out. This
 * class never assigns the phase.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TutorialManager : MonoBehaviour
{
    public enum tutoPhase { THROTTLE, FLIP, END }
    /// <summary>
    /// Static, so it keeps its value across scene loads; it starts as THROTTLE, the first enum
    /// member.
    /// </summary>
    public static tutoPhase tutorialPhase;

    [Header("Managers")]
    private PlayerController PC;

    [Header("Tutorial Text")]
    public Text T_Tuto;
    public Image BlackScreen;

    void Start()
    {
        PC = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerController>();
        T_Tuto.text = "点击屏幕以控制速度";

        Color blackValue = BlackScreen.color;
        blackValue.a = 0;
        BlackScreen.color = blackValue;
    }

    void Update()
    {

        if (GameController.gameState == GameController.GameState.TUTORIAL && Input.GetMouseButtonDown(0) && tutorialPhase == tutoPhase.THROTTLE)
        {
            Time.timeScale = 1.3f;
        }

        if (GameController.gameState == GameController.GameState.TUTORIAL)
        {

            if (tutorialPhase == tutoPhase.FLIP)
            {
                SetTutoText("点击屏幕在空中翻转");
                if (Input.GetMouseButtonDown(0))
                {
                    Time.timeScale = 1.3f;
                }
            }
            else if (tutorialPhase == tutoPhase.END)
            {
                SetTutoText("现在, 您已了解如何操作了吧 \n游戏愉快");
                if (Input.GetMouseButtonDown(0))
                {
                    Time.timeScale = 1.3f;
                    // A new tap restarts the fade from the current alpha, so only one fade runs.
                    StopCoroutine("LerpBlackScreen");
                    StartCoroutine("LerpBlackScreen");
                }
            }

        }

    }

    public void SetTutoText(string text)
    {
        T_Tuto.text = text;
    }

    IEnumerator LerpBlackScreen()
    {
        while (BlackScreen.color.a < 1f)
        {
            Color colorLerp = BlackScreen.color;
            // Moves 10% of the remaining distance each physics step, for example 0 to 0.1 to 0.19.
            // It never reaches 1 by itself, so the alpha is snapped to 1 above 0.99 to end the
            // loop.
            colorLerp.a = Mathf.Lerp(colorLerp.a, 1f, 0.1f);
            BlackScreen.color = colorLerp;

            if (colorLerp.a > 0.5f && !PlayerController.isDead)
            {
                PC.Die();
            }

            if (colorLerp.a > 0.99)
            {
                colorLerp.a = 1;
                BlackScreen.color = colorLerp;
            }

            yield return new WaitForFixedUpdate();

        }

        yield return new WaitForSeconds(2);

        while (BlackScreen.color.a > 0f)
        {
            Color colorLerp = BlackScreen.color;
            colorLerp.a = Mathf.Lerp(colorLerp.a, 0f, 0.1f);
            BlackScreen.color = colorLerp;


            // The same snap at 0.01 lets the fade-out loop reach zero and end.
            if (colorLerp.a < 0.01)
            {
                colorLerp.a = 0;
                BlackScreen.color = colorLerp;
            }

            yield return new WaitForFixedUpdate();

        }

        yield return null;
    }
}
