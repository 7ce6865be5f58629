// The host's part: builds the game's scene as the Unity editor would, steps its frames and plays a
// user's input into it (buttons, taps, contacts).
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using VELMENEX.DevKit;
using VELMENEX.DevKit.APP;

public class GameScene
{
    public GameController GC;
    public CanvasManager CM;
    public ChunkManager ChM;
    public PlayerController PC;
    public GameObject Player;
    public GameObject[] Wheels = new GameObject[2];
    public ParticleSystem[] DieParticles = new ParticleSystem[2];
    public BikesShopManager BSM;
    public ThemesShopManager TSM;
    public TutorialManager TutM;
    public PushIconPanel PIP;
    public CommitPanel CP;
    public Stubs.AdNetwork Ads;
    public Text T_BestScore, T_Gems, T_Funny_Fact, T_Tip;
    public AudioSource GemSound, UnlockedSound;

    public GameScene(string prefsFile)
    {
        Engine.Reset();
        PlayerPrefs.Open(prefsFile);
        Application.platform = RuntimePlatform.Android;
        Application.identifier = "com.example.bike";
        Application.productName = "Bike";
        Application.version = "1.0";

        var manager = TJDK.GO.AddComponent<Manager>();
        manager.appid = "1000000001";
        manager.channel = "example";
        Ads = TJDK.GO.AddComponent<Stubs.AdNetwork>();
        TJDK.GO.AddComponent<Stubs.Analytics>();
        TJDK.GO.AddComponent<Stubs.RemoteConfig>().adOpen = true;
        new GameObject("BuildVersion").AddComponent<VELMENEX.DevKit.BuildVersion.Info>();
        new GameObject("init").AddComponent<init>();

        var canvas = new GameObject("Canvas");
        CM = canvas.AddComponent<CanvasManager>();
        CM.MENU_CG = Group("MENU", 1);
        CM.SHOP_CG = Group("SHOP", 0);
        CM.GAME_CG = Group("GAME", 0);
        CM.PAUSE_CG = Group("PAUSE", 0);
        CM.SETTINGS_CG = Group("SETTINGS", 0);
        CM.STATS_CG = Group("STATS", 0);
        CM.TUTORIAL_CG = Group("TUTORIAL", 0);
        canvas.AddComponent<SceneManager>().CM = CM;

        var sounds = new GameObject("SoundsManager") { tag = "SoundsManager" };
        var SNM = sounds.AddComponent<SoundsManager>();
        GemSound = SNM.GemSound = Child(sounds, "GemSound").AddComponent<AudioSource>();
        UnlockedSound = SNM.UnlockedSound = Child(sounds, "UnlockedSound").AddComponent<AudioSource>();
        var SM = new GameObject("StatsManager").AddComponent<StatsManager>();

        var initialPos = new GameObject("PlayerInitialPos").transform;
        initialPos.position = new Vector3(0, 1);
        Player = new GameObject("Player") { tag = "Player" };
        Player.transform.position = initialPos.position;
        Player.AddComponent<Rigidbody2D>();
        var playerSprite = Player.AddComponent<SpriteRenderer>();
        PC = Player.AddComponent<PlayerController>();
        PC.PSM = Player.AddComponent<ParticleSystemManager>();
        for (int i = 0; i < 2; i++)
        {
            Wheels[i] = Child(Player, "Wheel" + i);
            Wheels[i].AddComponent<GroundDetection>();
            DieParticles[i] = Child(Player, "DieParticles" + i).AddComponent<ParticleSystem>();
        }
        PC.PSM.DieParticleSystems = DieParticles;

        var road = new GameObject("ChunkManager");
        ChM = road.AddComponent<ChunkManager>();
        ChM.initialChunksAmount = 3;
        ChM.Player = Player;
        ChM.Chunks = new[] { Chunk("Chunk_0", 20, 0, false), Chunk("Chunk_1", 10, 2, true), Chunk("Chunk_2", 6, 1, true), Chunk("Chunk_3", 14, 3, true) };
        ChM.Chunks[0].transform.parent = road.transform;

        var camera = new GameObject("Main Camera") { tag = "MainCamera" };
        camera.transform.position = new Vector3(5, 1, -10);
        camera.AddComponent<Camera>();
        camera.AddComponent<CameraBehavior>();

        var facts = new GameObject("FunnyFacts").AddComponent<FunnyFactsController>();
        T_Funny_Fact = facts.T_Funny_Fact = NewText("T_Funny_Fact");

        var game = new GameObject("GameController");
        var TM = game.AddComponent<TextManager>();
        T_BestScore = TM.T_BestScore = NewText("T_BestScore");
        T_Gems = TM.T_Gems = NewText("T_Gems");
        TM.T_ShopGems = NewText("T_ShopGems");
        var PPM = game.AddComponent<PlayerPrefsManager>();
        GC = game.AddComponent<GameController>();
        GC.CM = CM;
        GC.ChM = ChM;
        GC.FFC = facts;
        GC.PlayerInitialPos = initialPos;
        PC.GC = GC;

        var bikes = new GameObject("BikesShop");
        BSM = bikes.AddComponent<BikesShopManager>();
        BSM.PPM = PPM;
        BSM.SM = SM;
        BSM.PlayerSprite = playerSprite;
        BSM.bikePrice = 100;
        BSM.NewBikePanel = Group("NewBikePanel", 0);
        BSM.NewBikeImage = NewImage("NewBikeImage");
        for (int i = 0; i < 5; i++)
        {
            var bike = ShopButton(bikes, "Bike" + i);
            for (int j = 0; j < 5; j++)
            {
                Child(bike, "Part" + j).AddComponent<Image>();
            }
            var image = bike.transform.GetChild(1).GetComponent<Image>();
            image.sprite = new Sprite { name = "bike" + i };
            image.color = i == 0 ? Color.white : new Color(0.3f, 0.3f, 0.3f);
            bike.transform.GetChild(4).gameObject.SetActive(i != 0);
        }

        var themes = new GameObject("ThemesShop");
        TSM = themes.AddComponent<ThemesShopManager>();
        TSM.PPM = PPM;
        TSM.SM = SM;
        TSM.themePrice = 100;
        TSM.NewThemePanel = Group("NewThemePanel", 0);
        TSM.NewRoadImage = NewImage("NewRoadImage");
        var colours = new[] { Color.white, new Color(1, 0.2f, 0.2f), new Color(0.2f, 0.8f, 0.2f), new Color(0.2f, 0.4f, 1), new Color(1, 0.9f, 0.1f) };
        for (int i = 0; i < colours.Length; i++)
        {
            var theme = ShopButton(themes, "Theme" + i);
            var logo = colours[i];
            logo.a = i == 0 ? 1 : 0.5f;
            Child(theme, "Logo").AddComponent<Image>().color = logo;
            Child(theme, "Lock").SetActive(i != 0);
        }

        TutM = new GameObject("Tutorial").AddComponent<TutorialManager>();
        TutM.T_Tuto = NewText("T_Tuto");
        TutM.BlackScreen = NewImage("BlackScreen");
        TutM.BlackScreen.color = new Color(0, 0, 0, 0);

        T_Tip = new GameObject("MessageTip").AddComponent<MessageTip>().T_Tip = NewText("T_Tip");
        CP = new GameObject("CommitPanel").AddComponent<CommitPanel>();
        PIP = new GameObject("PushIconPanel").AddComponent<PushIconPanel>();
        PIP.icon_image = NewImage("icon_image");
        PIP.icon_close = NewImage("icon_close");
        PIP.icon_image.enabled = PIP.icon_close.enabled = false;

        // The first frame wakes everything; then the bike rests on the first chunk's road.
        Engine.Step();
        Contact("Enter");
        Frames(4, false);
    }

    static CanvasGroup Group(string name, float alpha)
    {
        var cg = new GameObject(name).AddComponent<CanvasGroup>();
        cg.alpha = alpha;
        cg.interactable = cg.blocksRaycasts = alpha > 0;
        return cg;
    }

    static GameObject Child(GameObject parent, string name)
    {
        var child = new GameObject(name);
        child.transform.parent = parent.transform;
        return child;
    }

    static Text NewText(string name) => new GameObject(name).AddComponent<Text>();

    static Image NewImage(string name) => new GameObject(name).AddComponent<Image>();

    static GameObject ShopButton(GameObject shop, string name)
    {
        var button = Child(shop, name);
        button.AddComponent<Image>();
        button.AddComponent<Button>();
        return button;
    }

    /// <summary>A chunk of road: its width, a "Road" child, gems, and an enemy on all but the first.</summary>
    static GameObject Chunk(string name, float size, int gems, bool prefab)
    {
        var chunk = new GameObject(name);
        chunk.AddComponent<ChunkCaracs>().size = size;
        var road = Child(chunk, "Road");
        road.tag = "Road";
        road.AddComponent<SpriteRenderer>();
        for (int i = 0; i < gems; i++)
        {
            var gem = Child(chunk, "Gem");
            gem.tag = "Gem";
            gem.transform.position = new Vector3(i * 2 - size / 4, 1);
            gem.AddComponent<SpriteRenderer>();
            gem.AddComponent<Collider2D>();
            gem.AddComponent<GemBehavior>();
            Child(gem, "GemParticles").AddComponent<ParticleSystem>();
        }
        if (prefab)
        {
            Child(chunk, "Enemy").tag = "Enemy";
            Engine.MakePrefab(chunk);
        }
        return chunk;
    }

    GameObject Nearest(string tag) =>
        GameObject.FindGameObjectsWithTag(tag)
            .Where(go => go.GetComponent<SpriteRenderer>()?.enabled != false)
            .OrderBy(go => Math.Abs(go.transform.position.x - Player.transform.position.x))
            .FirstOrDefault();

    void Contact(string phase)
    {
        foreach (var wheel in Wheels)
        {
            Engine.Collide(wheel, Nearest("Road"), phase);
        }
    }

    void Frames(int n, bool held)
    {
        for (int i = 0; i < n; i++)
        {
            Input.held = held;
            Input.down = held && i == 0;
            Engine.Step();
        }
        Input.held = Input.down = false;
    }

    static Button ShopItem(MonoBehaviour shop, string index) =>
        shop.transform.GetChild(int.Parse(index)).GetComponent<Button>();

    /// <summary>Plays one command: a button's name, tap, hold:N, wait:N, land, jump, crash or gem.</summary>
    public void Play(string command)
    {
        var parts = command.Split(':');
        int n = parts.Length > 1 ? int.Parse(parts[1]) : 1;
        switch (parts[0])
        {
            case "Play": GC.SetGame(); break;
            case "Shop": GC.SetShop(); break;
            case "Settings": GC.SetSettings(); break;
            case "Stats": GC.SetStats(); break;
            case "Pause": GC.SetPause(); break;
            case "Home": GC.SetMenuFromPause(); break;
            case "Back": GC.SetMenu(); break;
            case "Exit": GC.ExitApp(); break;
            case "BuyBike": BSM.TryPurchaseBike(); break;
            case "BuyTheme": TSM.TryPurchaseTheme(); break;
            case "Review": CP.OnClickReview(); break;
            case "PushIcon": PIP.PushIconClickUrl(); break;
            case "PushClose": PIP.PushIconClose(); break;
            case "tap": Frames(1, true); return;
            case "hold": Frames(n, true); return;
            case "wait": Frames(n, false); return;
            case "land": Contact("Enter"); break;
            case "jump": Contact("Exit"); break;
            case "crash":
                Engine.Collide(Wheels[1], Nearest("Enemy"), "Enter");
                break;
            case "gem":
                Engine.Trigger(Player, Nearest("Gem"));
                break;
            default:
                if (command.StartsWith("Bike"))
                {
                    ShopItem(BSM, command.Substring(4)).onClick.Invoke();
                }
                else if (command.StartsWith("Theme"))
                {
                    ShopItem(TSM, command.Substring(5)).onClick.Invoke();
                }
                else
                {
                    throw new ArgumentException("unknown command: " + command);
                }
                break;
        }
        Frames(1, false);
    }

    /// <summary>The screen whose canvas group is shown.</summary>
    public string Screen() =>
        string.Join("+", new[] { CM.MENU_CG, CM.SHOP_CG, CM.GAME_CG, CM.PAUSE_CG, CM.SETTINGS_CG, CM.STATS_CG, CM.TUTORIAL_CG }
            .Where(cg => cg.alpha > 0).Select(cg => cg.name));

    public string Status()
    {
        var s = "state=" + GameController.gameState + " screen=" + Screen() + " score=" + GameController.SCORE
            + " best=" + GameController.bestScore + " gems=" + GameController.GEMS + " timeScale=" + Time.timeScale
            + " x=" + Player.transform.position.x.ToString("0.00") + " road=" + ThemesShopManager.ROADSCOLOR;
        return GameController.gameState == GameController.GameState.TUTORIAL ? s + " tutorial=" + TutorialManager.tutorialPhase : s;
    }
}
