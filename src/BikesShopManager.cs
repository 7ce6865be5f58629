/*
 * Runs the bike shop, where every direct child of this object is one bike entry. Awake collects
 * the entries into Bikes, each entry is wired to set its sprite on click, and entries saved as
 * purchased are shown unlocked. TryPurchaseBike spends gems to unlock a random locked bike. It
 * then saves gems, the purchase and stats, shows the bike on the new-bike panel and puts it on the
 * player. Entries are read by child index: child 1 holds the Image whose sprite is the bike, and
 * child 4 stays active while the bike is locked.
 */
using UnityEngine;
using UnityEngine.UI;

public class BikesShopManager : MonoSingleMode<BikesShopManager> {
    //Managers
    [Header("Managers")]
    public PlayerPrefsManager PPM;
    public StatsManager SM;
    private SoundsManager SNM;
    //Player Renderer
    [Header("Player Sprite")]
    public SpriteRenderer PlayerSprite;
    //Buttons
    //Prices
    [Header("Purchase Bike Button")]
    public int bikePrice;
    //New bike panel
    public CanvasGroup NewBikePanel;
    public Image NewBikeImage;
    //Bikes Storage
    [Header("Storing the Bikes")]
    GameObject[] Bikes;

    void Awake() {
        SNM = GameObject.FindGameObjectWithTag("SoundsManager").GetComponent<SoundsManager>();
        //Init Bikes
        PPM.SaveThemePurchased(0);
        // Sized from childCount before PopulateBikesArray fills it, so adding or removing children
        // changes the bike count and the indices saved through PPM.
        Bikes = new GameObject[transform.childCount];
        PopulateBikesArray();
    }

    // Start is called before the first frame update
    void Start() {
        // These delayed calls run in this order, so listeners are added before saved purchases are
        // applied.
        Invoke("AddListeners", 0.07f);
        Invoke("LoadPrefValues", 0.08f);
        DisableNewBikeCG();
    }

    public void PopulateBikesArray() {
        for (int i = 0; i < Bikes.Length; i++) {
            Bikes[i] = transform.GetChild(i).gameObject;
        }
    }

    void AddListeners() {
        int j = 0;
        foreach (GameObject go in Bikes) {
            // Copies the counter per bike so each listener keeps its own index; capturing j would
            // give every button the final count.
            int i = j;
            j++;
            go.transform.GetComponent<Button>().onClick.AddListener(() => { SetBikeSprite(i); });
        }
    }

    public void LoadPrefValues() {
        for (int i = 0; i < Bikes.Length; i++) {
            //bikes
            if (PPM.LoadBikePurchased(i) == 1) {
                // Hiding child 4 and whitening child 1 is the unlocked look; TryPurchaseBike reads
                // child 4's active flag to tell which bikes are still locked.
                Bikes[i].transform.GetChild(4).gameObject.SetActive(false);
                Bikes[i].transform.GetChild(1).GetComponent<Image>().color = Color.white;
            }
        }
    }

    void SetBikeSprite(int index) {
        PlayerSprite.sprite = Bikes[index].transform.GetChild(1).GetComponent<Image>().sprite;
    }

    int WhileCount;
    public void TryPurchaseBike() {
        if (PPM.LoadGems() >= bikePrice) {
            WhileCount = 0;
            // The int Random.Range excludes its upper bound, so draws fall in 1..Length-1 and bike
            // 0 is never picked; with 6 bikes, 1 to 5.
            int randomBike = Random.Range(1, Bikes.Length);
            bool allBikesUnlocked = true;
            for (int i = 0; i < Bikes.Length; i++) {
                if (Bikes[i].transform.GetChild(4) != null) {
                    if (Bikes[i].transform.GetChild(4).gameObject.activeSelf) {
                        allBikesUnlocked = false;
                    }
                }
            }
            if (allBikesUnlocked) {
                Debug.Log("车辆全部已经解锁");
                return;
            }
            bool bikeFound = false;
            // Redraws until a locked bike comes up; WhileCount ends the method after 50000 tries.
            while (!bikeFound) {
                if (Bikes[randomBike].transform.GetChild(4) != null && Bikes[randomBike].transform.GetChild(4).gameObject.activeSelf) {
                    Bikes[randomBike].transform.GetChild(4).gameObject.SetActive(false);
                    Bikes[randomBike].transform.GetChild(1).GetComponent<Image>().color = Color.white;
                    // Gems come off the shared GameController.GEMS and are then saved, while the
                    // check above read the saved value.
                    GameController.GEMS -= bikePrice;
                    PPM.SaveGems(GameController.GEMS);
                    PPM.SaveBikePurchased(randomBike);
                    StatsManager.unlockedBikes++;
                    SM.SaveStats();
                    NewBikeImage.sprite = Bikes[randomBike].transform.GetChild(1).GetComponent<Image>().sprite;
                    NewBikeImage.SetNativeSize();
                    EnableCG(NewBikePanel);
                    SetBikeSprite(randomBike);
                    SNM.PlayUnlockedSound();
                    bikeFound = true;
                    TJSDKBase.Instance.AnalyzeEvent("car" + randomBike, null);
                } else {
                    randomBike = Random.Range(1, Bikes.Length);
                }
                WhileCount++;
                if (WhileCount > 50000) {
                    return;
                }
                Debug.Log("randomBike" + randomBike);
            }
        }
        TJSDKBase.Instance.AnalyzeEvent("hint_success", null);
    }

    public void DisableNewBikeCG() {
        DisableCG(NewBikePanel);
    }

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

    // Update is called once per frame
    void Update() {

    }
}
