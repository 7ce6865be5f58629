/*
 * Drives the game end to end through GameScene: each test writes the saved preferences with Saved,
 * builds the scene with Fresh.Start and feeds it commands (button names, plus wait, hold, tap and
 * in-game events), then checks the screen, the static GameController and manager state, the saved
 * prefs and the log. Tests that call Start more than once reuse the same prefs file, so a later
 * start sees what an earlier one saved. Most tests save FIRSTLAUNCH=1; the tutorial test leaves it
 * out, and its first Play enters the tutorial.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using State = GameController.GameState;
using Phase = TutorialManager.tutoPhase;

/// <summary>The game's jobs, played through the example's scene as a user would.</summary>
public class GameTests : Fresh
{
    /// <summary>
    /// Turns space-separated pairs into one key=value per line, the form PlayerPrefs.Open splits on
    /// '='; "GEMS=5 BIKE1=1" becomes two lines.
    /// </summary>
    void Saved(string values) => File.WriteAllText(prefs, values.Replace(' ', '\n'));

    /// <summary>
    /// The bike's world x, which the run test checks against the score and the camera.
    /// </summary>
    static float X(GameScene s) => s.Player.transform.position.x;

    [Fact]
    public void Start_LogsBuildAndKitAndShowsTheMenu()
    {
        Saved("BESTSCORE=12 GEMS=34 FIRSTLAUNCH=1");
        var s = Start();
        // The build line must be logged and the BuildVersion.Info object must be gone from the
        // scene by the time the menu shows.
        Assert.Contains("Build = 1", log.ToString());
        Assert.Null(Object.FindObjectOfType<VELMENEX.DevKit.BuildVersion.Info>());
        Assert.Contains("TJDK (UnityEngine.GameObject)", log.ToString());
        Assert.Equal("MENU", s.Screen());
        Assert.Equal("12", s.T_BestScore.text);
        Assert.Equal("34", s.T_Gems.text);
        // The menu fills the fun-fact text on start; only that it is non-empty is checked.
        Assert.NotEqual("", s.T_Funny_Fact.text);
    }

    [Fact]
    public void Buttons_OpenExactlyTheirScreen()
    {
        Saved("FIRSTLAUNCH=1");
        var s = Start();
        // Order matters: each button is pressed on the screen the previous one opened, so Pause is
        // pressed in the game and Home on the pause screen.
        foreach (var (button, screen) in new[] { ("Shop", "SHOP"), ("Back", "MENU"), ("Settings", "SETTINGS"), ("Stats", "STATS"), ("Play", "GAME"), ("Pause", "PAUSE"), ("Home", "MENU") })
        {
            s.Play(button);
            Assert.Equal(screen, s.Screen());
        }
    }

    [Fact]
    public void FirstPlay_IsTheTutorial_EachPhaseFreezesTimeUntilATap()
    {
        // No FIRSTLAUNCH is saved, so this first Play enters the tutorial, with time frozen at
        // scale 0 and the bike at x 0 until a tap.
        var s = Start("Play", "wait:10");
        Assert.Equal(State.TUTORIAL, GameController.gameState);
        Assert.Equal("TUTORIAL", s.Screen());
        Assert.Equal((Phase.THROTTLE, 0f, 0f), (TutorialManager.tutorialPhase, Time.timeScale, X(s)));
        s.Play("tap");
        // After a tap the run plays at time scale 1.3, the same scale the normal run uses.
        s.Play("hold:20");
        Assert.Equal(1.3f, Time.timeScale);
        Assert.True(X(s) > 0);
        // The jump opens the flip phase, which freezes time again until the next tap; holding
        // afterwards tilts the bike, seen as a positive z angle.
        s.Play("jump");
        Assert.Equal((Phase.FLIP, 0f), (TutorialManager.tutorialPhase, Time.timeScale));
        s.Play("tap");
        s.Play("hold:10");
        Assert.True(s.Player.transform.localEulerAngles.z > 0);
        s.Play("land");
        Assert.Equal((Phase.END, 0f), (TutorialManager.tutorialPhase, Time.timeScale));
        // Ending the tutorial fades in the black screen and passes through DEAD with the death
        // particles playing; further waits return to the menu with the bike back at x 0.
        s.Play("tap");
        s.Play("wait:10");
        Assert.True(s.TutM.BlackScreen.color.a > 0.5f);
        Assert.Equal(State.DEAD, GameController.gameState);
        Assert.True(s.DieParticles[0].isPlaying);
        s.Play("wait:200");
        Assert.Equal(("MENU", 0f), (s.Screen(), X(s)));
        // The tutorial now counts as done, so the next Play starts a normal game.
        s.Play("Play");
        Assert.Equal(State.GAME, GameController.gameState);
    }

    [Fact]
    public void Run_DrivesTheBike_ScoresXOverThree_AndLaysTheRoadAhead()
    {
        // BESTSCORE is saved below any score the run reaches, so the best must follow the score
        // up.
        Saved("FIRSTLAUNCH=1 BESTSCORE=2");
        var s = Start("Play", "hold:200");
        Assert.Equal(1.3f, Time.timeScale);
        Assert.True(X(s) > 40);
        // Score is the whole part of x / 3: at x 47.5 it is 15.
        Assert.Equal((int)(X(s) / 3), GameController.SCORE);
        Assert.Equal(GameController.SCORE, GameController.bestScore);
        // The camera sits 5 units ahead of the bike, compared to 3 decimal places.
        Assert.Equal(X(s) + 5, Camera.main.transform.position.x, 3);
        int best = GameController.SCORE;
        // Moving the bike 6 units back would lower x / 3 by 2, say from 15 to 13, yet the score
        // keeps its highest value.
        s.Player.transform.position -= new Vector3(6, 0, 0);
        s.Play("wait:1");
        Assert.Equal(best, GameController.SCORE);
        Assert.True(Camera.main.orthographicSize > 5);

        // The chunk manager's children in order: the preset Chunk_0 first, then the chunks laid
        // during the run.
        var chunks = Enumerable.Range(0, s.ChM.transform.childCount).Select(i => s.ChM.transform.GetChild(i).GetComponent<ChunkCaracs>()).ToList();
        Assert.Equal("Chunk_0", chunks[0].name);
        var spawned = chunks.Skip(1).ToList();
        // No spawned chunk lies more than 21 units behind the bike, and the last one lies ahead of
        // it.
        Assert.All(spawned, c => Assert.True(c.transform.position.x >= X(s) - 21));
        Assert.True(spawned.Last().transform.position.x > X(s));
        // Chunks are laid edge to edge: a chunk of size 20 after one of size 10 at x 100 sits at
        // 100 + 5 + 10 = 115.
        for (int i = 1; i < spawned.Count; i++)
        {
            Assert.Equal(spawned[i - 1].transform.position.x + spawned[i - 1].size / 2 + spawned[i].size / 2, spawned[i].transform.position.x, 3);
        }
    }

    [Fact]
    public void Gem_AddsAGemWithSoundAndParticles_AndGoesAfterTwoSeconds()
    {
        Saved("FIRSTLAUNCH=1 GEMS=5");
        var s = Start("Play", "hold:60", "gem", "Pause");
        // The collected gem is the only Gem-tagged object with its sprite hidden; Single fails
        // unless exactly one matches.
        var gem = GameObject.FindGameObjectsWithTag("Gem").Single(g => !g.GetComponent<SpriteRenderer>().enabled);
        Assert.Equal(6, GameController.GEMS);
        Assert.Equal(6, PlayerPrefs.GetInt("GEMS"));
        Assert.True(s.GemSound.isPlaying);
        Assert.True(gem.GetComponentInChildren<ParticleSystem>().isPlaying);
        s.Play("wait:70");
        // gem == null turns true only once the gem is destroyed, through the stub's Object
        // equality; it must survive 70 waits and be gone after 80.
        Assert.False(gem == null);
        s.Play("wait:10");
        Assert.True(gem == null);
    }

    [Fact]
    public void Crash_KillsThePlayer_ThenTheMenu_AndFromTheSecondReturnAnAd()
    {
        Saved("FIRSTLAUNCH=1");
        var s = Start("Play", "hold:60");
        // Cleared so the later check proves that the menu wrote a new fact.
        s.T_Funny_Fact.text = "";
        s.Play("crash");
        Assert.Equal(State.DEAD, GameController.gameState);
        Assert.True(s.DieParticles.All(p => p.isPlaying));
        s.Play("wait:60");
        Assert.Equal(("MENU", 0f, false), (s.Screen(), X(s), s.DieParticles[0].isPlaying));
        // Returning to the menu resets the road to Chunk_0 plus three chunks.
        Assert.Equal(1 + 3, s.ChM.transform.childCount);
        Assert.True(GameController.bestScore > 0);
        Assert.Equal(GameController.bestScore, PlayerPrefs.GetInt("BESTSCORE"));
        Assert.NotEqual("", s.T_Funny_Fact.text);
        // The first return to the menu shows no ad; the second, after another run, shows one.
        Assert.Equal(0, s.Ads.shown);

        s.Play("Play");
        s.Play("hold:30");
        s.Play("crash");
        s.Play("wait:60");
        Assert.Equal(1, s.Ads.shown);
    }

    [Fact]
    public void PauseThenHome_ReturnsToTheMenu()
    {
        Saved("FIRSTLAUNCH=1");
        var s = Start("Play", "hold:60", "Pause", "Home");
        // Home from pause ends the run like a death: menu, bike at x 0 and the best score saved.
        Assert.Equal(("MENU", 0f), (s.Screen(), X(s)));
        Assert.Equal(GameController.bestScore, PlayerPrefs.GetInt("BESTSCORE"));
    }

    [Fact]
    public void BikeShop_UnlocksARandomLockedBikeForItsPrice_AndKeepsItAtTheNextStart()
    {
        Saved("FIRSTLAUNCH=1 GEMS=250");
        // 250 gems pay for one bike at 100, leaving 150; child 4 of each bike is its lock, hidden
        // once unlocked, and child 1 holds its sprite.
        var s = Start("Shop", "BuyBike");
        var bikes = Enumerable.Range(0, 5).Select(i => s.BSM.transform.GetChild(i)).ToList();
        var unlocked = bikes.Skip(1).Single(b => !b.GetChild(4).gameObject.activeSelf);
        Assert.Equal((150, 150, 1), (GameController.GEMS, PlayerPrefs.GetInt("GEMS"), PlayerPrefs.GetInt("UNLOCKEDBIKES")));
        Assert.Equal(1f, s.BSM.NewBikePanel.alpha);
        Assert.True(s.UnlockedSound.isPlaying);
        // The analytics event name ends with the unlocked bike's index among the shop's children.
        Assert.Contains("Analytics Event car" + bikes.IndexOf(unlocked), log.ToString());
        Assert.Same(unlocked.GetChild(1).GetComponent<Image>().sprite, s.BSM.PlayerSprite.sprite);

        s.Play("Bike0");
        Assert.Same(bikes[0].GetChild(1).GetComponent<Image>().sprite, s.BSM.PlayerSprite.sprite);
        // Only the first of these two buys can pay: 150 − 100 = 50, which is below the price, so
        // 50 gems remain and two bikes are unlocked.
        s.Play("BuyBike");
        s.Play("BuyBike");
        Assert.Equal(50, GameController.GEMS);

        // A new start over the same prefs file must restore both unlocked bikes.
        s = Start();
        Assert.Equal(2, StatsManager.unlockedBikes);
        Assert.Equal(2, Enumerable.Range(1, 4).Count(i => !s.BSM.transform.GetChild(i).GetChild(4).gameObject.activeSelf));
    }

    [Fact]
    public void BikeShop_WithEveryBikeUnlocked_TakesNoGems()
    {
        // All four lockable bikes are saved as bought, so a buy has nothing to unlock and the 1000
        // gems stay.
        Saved("FIRSTLAUNCH=1 GEMS=1000 BIKE1=1 BIKE2=1 BIKE3=1 BIKE4=1");
        Start("Shop", "BuyBike");
        Assert.Equal(1000, PlayerPrefs.GetInt("GEMS"));
    }

    [Fact]
    public void ThemeShop_UnlocksATheme_AndRecoloursEveryRoad_OldAndNew()
    {
        Saved("FIRSTLAUNCH=1 GEMS=150");
        // As with bikes, 150 gems pay for one theme at 100 and the second buy fails at 50; child 1
        // of each theme is its lock and child 0 its colour swatch.
        var s = Start("Shop", "BuyTheme", "BuyTheme");
        var themes = Enumerable.Range(0, 5).Select(i => s.TSM.transform.GetChild(i)).ToList();
        var unlocked = themes.Skip(1).Single(t => !t.GetChild(1).gameObject.activeSelf);
        Assert.Equal((50, 50, 1), (GameController.GEMS, PlayerPrefs.GetInt("GEMS"), PlayerPrefs.GetInt("UNLOCKEDTHEMES")));
        Assert.Equal(1f, s.TSM.NewThemePanel.alpha);
        Assert.Equal(unlocked.GetChild(0).GetComponent<Image>().color, ThemesShopManager.ROADSCOLOR);
        Assert.Equal(1f, ThemesShopManager.ROADSCOLOR.a);

        // Choosing a theme recolours the roads already built, and roads laid during the next run
        // take the same colour.
        s.Play("Theme2");
        var colour = themes[2].GetChild(0).GetComponent<Image>().color;
        Assert.All(GameObject.FindGameObjectsWithTag("Road"), r => Assert.Equal(colour, r.GetComponent<SpriteRenderer>().color));
        s.Play("Back");
        s.Play("Play");
        s.Play("hold:100");
        Assert.All(GameObject.FindGameObjectsWithTag("Road"), r => Assert.Equal(colour, r.GetComponent<SpriteRenderer>().color));
    }

    [Fact]
    public void Review_OpensTheStorePage_AndTheNextStartGrants250GemsOnce()
    {
        Saved("FIRSTLAUNCH=1 GEMS=10");
        // Review only opens the store page; no gems are paid at once.
        Start("Review");
        Assert.Contains("Application.OpenURL https://play.google.com/store/apps/details?id=com.example.bike", log.ToString());
        Assert.Equal(10, GameController.GEMS);
        // The next start pays 250 gems (10 + 250 = 260) and shows the reward tip; a third start
        // pays nothing more.
        var s = Start();
        Assert.Equal((260, 260), (GameController.GEMS, PlayerPrefs.GetInt("GEMS")));
        Assert.Equal("恭喜您获得了评价奖励", s.T_Tip.text);
        Start();
        Assert.Equal(260, GameController.GEMS);
    }

    [Fact]
    public void PushIcon_ShowsWhenAdsAreOn_OpensItsUrl_AndCloseRefreshesIt()
    {
        // The icon appears during 160 waits on the menu, and showing it logs an analytics event.
        var s = Start("wait:160");
        Assert.True(s.PIP.icon_image.enabled);
        Assert.Contains("Analytics Event Ad_Push", log.ToString());
        s.Play("PushIcon");
        Assert.Contains("Application.OpenURL https://example.com/promo/1", log.ToString());
        // Closing hides the icon and moves the kit's icon data on to the next promo.
        s.Play("PushClose");
        s.Play("wait:10");
        Assert.False(s.PIP.icon_image.enabled);
        Assert.Equal("https://example.com/promo/2", BelviNia.TJAndroid.TJMiniAd.TJMain.Instance.GetIconData().url);

        s = Start();
        // Ads are turned off after the scene is built, so the icon must stay hidden through 260
        // waits.
        TJCfg.adOpen = false;
        s.Play("wait:260");
        Assert.False(s.PIP.icon_image.enabled);
    }

    [Fact]
    public void Exit_Quits()
    {
        // The stub's Application.Quit sets Engine.quit instead of ending the process.
        Start("Exit");
        Assert.True(Engine.quit);
    }
}
