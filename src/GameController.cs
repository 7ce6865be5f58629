/*
 * Drives the screen flow and the run's score and gems. Each Set method stores the new state in the
 * static gameState and opens the matching panel through SceneManager; other components read
 * gameState to gate camera zoom, chunk spawning and death. The static SCORE, bestScore and GEMS
 * are shared: gem pickups and bike purchases change GEMS directly, and Update saves it whenever it
 * differs from the last saved value. Returning to the menu from pause resets the player and road
 * and saves the best score and gems.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameController : MonoBehaviour {
    //Managers / Controllers
    [Header("Controllers / Managers")]
    public CanvasManager CM;
    public ChunkManager ChM;
    public FunnyFactsController FFC;
    private TextManager TM;
    private PlayerPrefsManager PPM;

    //Player values
    [Header("Player Values")]
    public Transform PlayerInitialPos;
    GameObject Player;

    //Player Score
    [Header("Score Management")]
    public static int SCORE;
    public static int bestScore;
    /// <summary>
    /// Loaded in Awake and changed from other classes, so PPM only sees a new total after Update,
    /// SetShop or SetMenuFromPause saves it.
    /// </summary>
    public static int GEMS;

    int previousGEMS;

    public enum GameState {
        MENU = 0, //在menu中，临时退出界面
        SHOP = 1, //在shop中，临时退出界面
        GAME = 2, //在游戏中
        SETTINGS = 3, //在settings中，临时退出界面
        PAUSE = 4, //游戏暂停
        STATS = 5, //在stats中
        DEAD = 6,
        TUTORIAL = 7 //游戏中
    }

    public static GameState gameState = GameState.MENU;

    /// <summary>
    /// Static, so the count survives reloading this object; no ad is shown on the first return to
    /// the menu.
    /// </summary>
    private static int menuReturns = 0;
    void Awake() {
        TM = GetComponent<TextManager>();
        PPM = GetComponent<PlayerPrefsManager>();
        Player = GameObject.FindGameObjectWithTag("Player");
        Invoke("SetTimeScale", 0.5f);

        SCORE = 0;
        bestScore = PPM.LoadBestScore();
        GEMS = PPM.LoadGems();

        // Grants 250 gems for a review, and setting HasGetReward stops this check from granting
        // again while the flag stays set.
        if (CommitPanel.HasCommit && !CommitPanel.HasGetReward) {
            Debug.Log("获得奖励");
            GEMS += 250;
            PlayerPrefsManager.StaticMethed_SaveGems(GEMS);
            MessageTip.mInstance.ToastText("恭喜您获得了评价奖励");
            CommitPanel.HasGetReward = true;
        }
    }

    // Use this for initialization
    void Start() {

    }

    //Screen Changes
    public void SetMenu() {
        gameState = GameState.MENU;
        SceneManager.mInstance.Open(SceneManager.mSceneNameEnum.MenuPanel, null);
        TM.UpdateMenuTexts();
    }

    public void SetGame() {
        // The first call sets FIRSTLAUNCH and opens the tutorial with time frozen; every later
        // call starts a run at time scale 1.3 with SCORE reset.
        if (PlayerPrefs.GetInt("FIRSTLAUNCH") == 1) {
            gameState = GameState.GAME;
            SceneManager.mInstance.Open(SceneManager.mSceneNameEnum.GamePanel, null);
            SCORE = 0;
            Time.timeScale = 1.3f;
        } else {
            PlayerPrefs.SetInt("FIRSTLAUNCH", 1);
            //新手引导
            gameState = GameState.TUTORIAL;

            TutorialManager.tutorialPhase = TutorialManager.tutoPhase.THROTTLE;
            SceneManager.mInstance.Open(SceneManager.mSceneNameEnum.TutorialPanel, null);
            Time.timeScale = 0;
        }
        TJSDKBase.Instance.AnalyzeEvent("game_start", null);
    }

    void TimeScaleOne() {
        Time.timeScale = 1.3f;
    }

    public void SetShop() {
        gameState = GameState.SHOP;
        SceneManager.mInstance.Open(SceneManager.mSceneNameEnum.ShopPanel, null);
        PPM.SaveGems(GEMS);
        TJSDKBase.Instance.AnalyzeEvent("shop", null);
    }

    public void SetSettings() {
        gameState = GameState.SETTINGS;
        SceneManager.mInstance.Open(SceneManager.mSceneNameEnum.SettingPanel, null);
    }

    public void SetStats() {
        gameState = GameState.STATS;
        SceneManager.mInstance.Open(SceneManager.mSceneNameEnum.StartsPanel, null);
        TJSDKBase.Instance.AnalyzeEvent("achievement", null);
    }

    public void SetPause() {
        gameState = GameState.PAUSE;
        SceneManager.mInstance.Open(SceneManager.mSceneNameEnum.PausePanel, null);
    }

    public void SetMenuFromPause() {
        gameState = GameState.MENU;
        SceneManager.mInstance.Open(SceneManager.mSceneNameEnum.MenuPanel, null);
        ResetPlayerAndRoad();
        TM.UpdateMenuTexts();
        PPM.SaveBestScore(bestScore);
        PPM.SaveGems(GEMS);
        FFC.NewFunnyFact();
        if (menuReturns > 0) {
            if (PlayerPrefs.GetInt("FIRSTLAUNCH") == 1) {
                TJAds.ShowNormal(new TJAds.Param());
            } else {
                Debug.Log("新手引导");
            }
        }
        menuReturns++;

    }

    void SetTimeScale() {
    }

    // Update is called once per frame
    void Update() {
        //Reset position to initial when is menu
        if (gameState == GameState.MENU) {
            // Resets only while the rotation is not zero, and the reset zeroes it, so this runs
            // once per disturbance.
            if (Player.transform.localEulerAngles != Vector3.zero) {
                Player.transform.position = PlayerInitialPos.position;
                Player.transform.localEulerAngles = Vector3.zero;
            }
        } else if (gameState == GameState.GAME) {
            //Calc score
            if ((int)(Player.transform.position.x / 3f) > 0 && SCORE <= (int)(Player.transform.position.x / 3f)) {
                SCORE = (int)(Player.transform.position.x / 3f);
            }
            bestScore = SCORE > bestScore ? SCORE : bestScore;
            if (previousGEMS != GEMS) {
                PPM.SaveGems(GEMS);
                previousGEMS = GEMS;
            }
        } else if (gameState == GameState.SHOP) {
            TM.UpdateShopTexts();
        }
    }

    public void ResetPlayerAndRoad() {
        Player.transform.position = PlayerInitialPos.position;
        Player.transform.localEulerAngles = Vector3.zero;
        ChM.ResetRoad();
    }

    public void ExitApp() {
        Application.Quit();
    }
}
