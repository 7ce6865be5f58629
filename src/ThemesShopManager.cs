/*
 * Runs the theme shop. Each child of this object is a theme button; clicking one recolors every
 * Road-tagged sprite with that theme's logo color, and buying spends gems to unlock a random
 * locked theme. Awake sizes and fills the Themes array from the children, and Start hides the
 * new-theme panel and, after 0.07 seconds, adds listeners and loads saved purchases. A theme
 * counts as locked while its second child is active; unlocking hides that child, whitens the
 * button and makes the logo opaque, both when loading and when buying.
 */
using UnityEngine;
using UnityEngine.UI;

public class ThemesShopManager : MonoSingleMode<ThemesShopManager>
{
    [Header("Static value for colors")]
    public static Color ROADSCOLOR = Color.white;

    [Header("Managers")]
    public PlayerPrefsManager PPM;
    public StatsManager SM;
    SoundsManager SNM;

    [Header("Purchase Theme Button")]
    public int themePrice;
    public CanvasGroup NewThemePanel;
    public Image NewRoadImage;

    [Header("Storing the Themes")]
    public GameObject[] Themes;

    private void Awake()
    {
        SNM = GameObject.FindGameObjectWithTag("SoundsManager").GetComponent<SoundsManager>();
        ROADSCOLOR = Color.white;
        // The length must be set here, because PopulateThemesArray fills exactly Themes.Length
        // entries from the children in order.
        Themes = new GameObject[transform.childCount];
        PopulateThemesArray();
    }

    void Start()
    {
        Invoke("AddListeners", 0.07f);
        Invoke("LoadPrefValues", 0.07f);

        DisableNewThemeCG();
    }

    public void PopulateThemesArray()
    {
        for (int i = 0; i < Themes.Length; ++i)
            Themes[i] = transform.GetChild(i).gameObject;

    }

    private int WhileCount = 0;
    void AddListeners()
    {
        int counter = 0;
        foreach (GameObject button in Themes)
        {
            // Copies the index on each iteration so each listener captures its own value; button 0
            // gets index 0.
            int i = counter++;
            button.GetComponent<Button>().onClick.AddListener(() => SetRoadsColor(i));
        }
    }

    public void LoadPrefValues()
    {
        // Starts at 1, so theme 0 is never checked for a saved purchase.
        for (int i = 1; i < Themes.Length; ++i)
        {

            if (PPM.LoadThemePurchased(i) == 1)
            {
                Themes[i].transform.GetChild(1).gameObject.SetActive(false);
                Themes[i].GetComponent<Image>().color = Color.white;
                Color logoAlpha = Themes[i].transform.GetChild(0).GetComponent<Image>().color;
                logoAlpha.a = 1f;
                Themes[i].transform.GetChild(0).GetComponent<Image>().color = logoAlpha;
            }
        }
    }

    void SetRoadsColor(int colorIndex)
    {
        Debug.Log("SetRoadsColor" + colorIndex);
        ROADSCOLOR = Themes[colorIndex].transform.GetChild(0).GetComponent<Image>().color;

        foreach (GameObject Road in GameObject.FindGameObjectsWithTag("Road"))
        {
            Road.GetComponent<SpriteRenderer>().color = ROADSCOLOR;
        }
    }

    public void TryPurchaseTheme()
    {
        if (PPM.LoadGems() >= themePrice)
        {
            WhileCount = 0;
            // Candidates are 1 to Length-1 because the int upper bound of Random.Range is
            // exclusive, so theme 0 is never drawn.
            int randomTheme = Random.Range(1, Themes.Length);

            // If every theme from index 1 up has an inactive second child, nothing is bought and
            // the gems are kept.
            bool allThemesUnlocked = true;
            Debug.Log("Themes个数" + Themes.Length);
            for (int i = 1; i < Themes.Length; i++)
            {

                if (Themes[i].transform.GetChild(1) != null && Themes[i].transform.GetChild(1).gameObject.activeSelf)
                {
                    Debug.Log("还没有解锁所有的主题");
                    allThemesUnlocked = false;
                }
            }


            if (allThemesUnlocked)
            {
                Debug.Log("已经解锁所有主题");
                return;
            }


            bool themeFound = false;
            // Redraws random indices until it hits a locked theme. With 10 themes and one locked,
            // about 9 draws are expected.
            while (!themeFound)
            {

                if (Themes[randomTheme].transform.GetChild(1) != null && Themes[randomTheme].transform.GetChild(1).gameObject.activeSelf)
                {
                    Themes[randomTheme].transform.GetChild(1).gameObject.SetActive(false);

                    Themes[randomTheme].GetComponent<Image>().color = Color.white;
                    Color logoAlpha = Themes[randomTheme].transform.GetChild(0).GetComponent<Image>().color;
                    logoAlpha.a = 1f;
                    Themes[randomTheme].transform.GetChild(0).GetComponent<Image>().color = logoAlpha;

                    // Gems are deducted and saved, stats are raised and the purchase is stored
                    // only after a locked theme is found.
                    GameController.GEMS -= themePrice;
                    PPM.SaveGems(GameController.GEMS);
                    StatsManager.unlockedThemes++;
                    SM.SaveStats();
                    Debug.Log(StatsManager.unlockedThemes);
                    PPM.SaveThemePurchased(randomTheme);

                    NewRoadImage.color = Themes[randomTheme].transform.GetChild(0).GetComponent<Image>().color;
                    EnableCG(NewThemePanel);

                    SetRoadsColor(randomTheme);

                    SNM.PlayUnlockedSound();
                    themeFound = true;

                    TJSDKBase.Instance.AnalyzeEvent("theme" + randomTheme, null);
                }
                else
                {
                    randomTheme = Random.Range(1, Themes.Length);
                }

                WhileCount++;
                // Caps the draws at 50000 per attempt; returning here skips the btn_start event.
                if (WhileCount > 50000)
                {
                    Debug.Log("Theme 循环超过最大值");
                    return;
                }
            }
        }

        // Reached when gems are short or a theme was bought, but not after either early return
        // above.
        TJSDKBase.Instance.AnalyzeEvent("btn_start", null);
    }

    public void DisableNewThemeCG()
    {
        DisableCG(NewThemePanel);
    }

    private void EnableCG(CanvasGroup cg)
    {
        cg.alpha = 1;
        cg.interactable = true;
        cg.blocksRaycasts = true;
    }

    private void DisableCG(CanvasGroup cg)
    {
        cg.alpha = 0;
        cg.interactable = false;
        cg.blocksRaycasts = false;
    }

    private void Update()
    {

    }
}
