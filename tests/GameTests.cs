/*
 * End-to-end tests that drive the game through Play, the same entry as the typed commands, and
 * then check what is left in Engine.Scene, PlayerPrefs and the service stubs. Each test calls
 * Start, which wipes the saved prefs, fixes the random seed and rebuilds the scene, so later runs
 * repeat earlier ones draw for draw. Begin and Land build on Start by adding the logo wait, the
 * play press and a first hold. The scene, Random's generator and the prefs file are static, which
 * is why the tests must run one at a time.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// One static scene: the tests run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    // Under seed 4 the first landing also makes a stone.
    static Gamecontrol Start(int seed = 4)
    {
        // Runs before Build so that no Highscore, Coins or owned character saved by an earlier
        // test reaches the game as it loads.
        PlayerPrefs.DeleteAll();
        // Seeds the generator before Build, so every platform and draw the build and the round
        // make comes out the same on each run.
        Random.InitState(seed);
        return Play.Build();
    }

    /// <summary>
    /// Past the logo, presses play and waits for the round to open.
    /// </summary>
    static Gamecontrol Begin(int seed = 4)
    {
        var game = Start(seed);
        // 2.1 s is just past the logo's time of 2 that Play.Build sets, so the menu is on screen
        // when play is pressed.
        Engine.Run(2.1f);
        Play.Do("play");
        Engine.Run(2);
        return game;
    }

    /// <summary>
    /// A hold of 0.5 s stops the penguin on the first far platform; then the next gap opens.
    /// </summary>
    static Gamecontrol Land()
    {
        var game = Begin();
        Play.Do("hold 0.5");
        Engine.Run(6);
        return game;
    }

    static GameObject[] Named(string name) => Engine.Scene.Where(g => g.name == name).ToArray();

    [Fact]
    public void LogoGivesWayToTheMenuFirstPlatformPlayerAndBackground()
    {
        var game = Start();
        Engine.Run(2.1f);
        var roots = Engine.Roots().Select(g => g.name).ToArray();
        // Roots come in scene order; the backgrounds are left out here because one of the five BG
        // prefabs is picked, checked on the next line.
        Assert.Equal(new[] { "Gamecontrol", "UI_menu", "floor", "player00" }, roots.Where(n => !n.StartsWith("BG")));
        Assert.Single(roots, n => n.StartsWith("BG"));
        Assert.Equal(1.28f, Named("floor")[0].transform.position.x, 3);
        Assert.Equal(256, game.Floor_length[0]);
        Assert.Equal(16, Named("floor")[0].transform.localScale.x);
    }

    [Fact]
    public void PlayOpensTheFirstGap()
    {
        var game = Begin();
        var floors = Named("floor");
        Assert.Equal(-1.92f, floors[0].transform.position.x, 3);
        Assert.Equal(1f, floors[1].transform.position.x, 3);
        Assert.Equal(150, game.Floor_length[1]);
        Assert.Equal(142, game.Ice_length[0], 3);
        // The ice's x scale is its length over 26: 142 / 26 ≈ 5.46.
        Assert.Equal(142 / 26f, Named("ice")[0].transform.localScale.x, 3);
        Assert.True(game.touchable);
        Assert.True(game.UM_ad_script.loaded);
        Assert.Null(Play.OnScreen("UI_menu"));
    }

    [Fact]
    public void StoppingOnTheFarPlatformScoresAndSlidesItIn()
    {
        var game = Land();
        var reached = Named("floor")[1];
        Assert.Equal(1, Gamecontrol.Score);
        Assert.True(game.A_scroe.isPlaying);
        Assert.Equal(-1.7f, reached.transform.position.x, 3);
        // The player is parented to the platform it reached, so it is carried along as that
        // platform slides to -1.7.
        Assert.Same(reached.transform, Play.Player().transform.parent);
        Assert.True(Play.Player().transform.position.x < -1.7f);
        Assert.Equal(3, Named("floor").Length);
        Assert.Equal(2, Named("ice").Length);
        Assert.False(game.gameover);
    }

    [Fact]
    public void StoppingOnTheIceShortOrPastTheFarPlatformLoses()
    {
        // 0.3 s stops on the bridge, 0.1 s short of it, 1 s slides past the far platform.
        foreach (var (hold, onIce) in new[] { ("0.3", true), ("0.1", false), ("1", false) })
        {
            var game = Begin();
            Play.Do("hold " + hold);
            Engine.Run(6);
            Assert.True(game.gameover);
            Assert.Equal(0, Gamecontrol.Score);
            Assert.True(Play.Player().GetComponent<Drop>().enabled);
            Assert.True(Play.Player().transform.position.y < -5);
            // Only the stop on the bridge makes the ice fall; a stop short of it or past the far
            // platform leaves the ice in place.
            Assert.Equal(onIce, Named("ice")[0].GetComponent<Drop>().enabled);
            Assert.NotNull(Play.OnScreen("UI_gameover"));
        }
    }

    [Fact]
    public void GameOverKeepsTheBestScoreAndShowsTheBannerOncePerNewBest()
    {
        var game = Land();
        Play.Do("hold 0.1");
        Engine.Run(3);
        Assert.Equal(1, PlayerPrefs.GetInt("Highscore"));
        Assert.Equal(("POI", 1), (UM_GameServiceManager.Instance.leaderboard, UM_GameServiceManager.Instance.score));
        Assert.Equal(1, game.gameObject.GetComponent<UM_achievement>().score);
        // The banner for a new best is hung as the first child of the game-over panel.
        Assert.Equal("New_hiscore", Play.OnScreen("UI_gameover").transform.GetChild(0).gameObject.name);

        Play.Do("restart");
        Engine.Run(1);
        Play.Do("play");
        Engine.Run(2);
        Play.Do("hold 0.1");
        Engine.Run(3);
        // The second round ends at 0, which does not beat the saved best of 1, so the panel gets
        // no banner child.
        Assert.Equal(0, Play.OnScreen("UI_gameover").transform.childCount);

        // Rebuilding without DeleteAll reads the prefs back, so the best of 1 survives a new
        // scene.
        Play.Build();
        Assert.Equal(1, Gamecontrol.Highscore);
    }

    [Fact]
    public void AdsFollowTheScoreAndTheNoAdPurchase()
    {
        // Under seed 4 this round's draw gives neither ad nor prompt, under seed 1 the rating prompt;
        // above 20 points an ad always shows, and "noAd" stops both.
        foreach (var (seed, score, noAd, ads, prompts) in new[] { (4, 0, 0, 0, 0), (4, 21, 0, 1, 0), (4, 21, 1, 0, 0), (1, 0, 0, 0, 1), (1, 0, 1, 0, 0) })
        {
            var game = Begin(seed);
            // Set after Begin and before the losing hold, so the game-over checks see the value
            // for this round.
            PlayerPrefs.SetInt("noAd", noAd);
            // MobileNativeRateUs.shown is static and never reset, so only the rise during this
            // round is compared.
            int promptsBefore = MobileNativeRateUs.shown;
            // Setting the score directly puts it over 20 without playing 21 landings; the 0.1 s
            // hold then loses at once.
            Gamecontrol.Score = score;
            Play.Do("hold 0.1");
            Engine.Run(3);
            Assert.NotNull(Play.OnScreen("UI_gameover"));
            // Each Begin adds a new UM_ad, so shown counts this round's ads only.
            Assert.Equal(ads, game.UM_ad_script.shown);
            Assert.Equal(prompts, MobileNativeRateUs.shown - promptsBefore);
        }
    }

    [Fact]
    public void RestartClearsTheOldRoundAndBringsBackTheMenu()
    {
        Land();
        // The old round's objects are gathered before losing; the restart must take every one of
        // them out of the scene.
        var old = Engine.Scene.Where(g => g.tag == "ice" || g.tag == "stone").Append(Play.Player()).ToArray();
        Assert.Contains(old, g => g.tag == "stone");
        Play.Do("hold 0.1");
        Engine.Run(3);
        Play.Do("restart");
        Engine.Run(1);
        Assert.Equal(0, Gamecontrol.Score);
        Assert.Empty(old.Intersect(Engine.Scene));
        Assert.Equal(1.28f, Named("floor").Single().transform.position.x, 3);
        Assert.Contains(Play.Player(), Engine.Scene);
        Assert.NotNull(Play.OnScreen("UI_menu"));
        Assert.Null(Play.OnScreen("UI_gameover"));
    }

    [Fact]
    public void BuyingTakesThePriceOnlyWhenTheCoinsAreEnough()
    {
        var game = Start();
        Engine.Run(2.1f);
        // Set after the logo and before the shop opens, so the prices and covers are worked out
        // against 250 coins.
        PlayerPrefs.SetInt("Coins", 250);
        Play.Do("shop");
        var items = Enumerable.Range(0, 10).Select(i => Play.OnScreen("UI_shop").transform.GetChild(i).gameObject.GetComponent<Shopping>()).ToArray();
        Assert.Equal("300", items[3].Text_price.text);
        // Item 0 is owned from the start: its cover is gone and, being the selected character, its
        // switch cannot be pressed.
        Assert.DoesNotContain(items[0].cover, Engine.Scene);
        Assert.False(items[0].Button_switch.interactable);

        Play.Do("buy 1");
        // 250 − 100 (item 1's price, 100 × 1) leaves 150.
        Assert.Equal(150, PlayerPrefs.GetInt("Coins"));
        Assert.Equal("150", game.Text_coins.text);
        Assert.DoesNotContain(items[1].cover, Engine.Scene);
        Assert.Equal(1, PlayerPrefs.GetInt("player01"));
        // Two owned: player00 from the start and player01 just bought.
        Assert.Equal(2, game.gameObject.GetComponent<UM_achievement>().unlocked);

        // Item 3 costs 300, more than the 150 left, so the coins, cover and ownership all stay as
        // they were.
        Play.Do("buy 3");
        Assert.Equal(150, PlayerPrefs.GetInt("Coins"));
        Assert.Contains(items[3].cover, Engine.Scene);
        Assert.Equal(0, PlayerPrefs.GetInt("player03"));
    }

    [Fact]
    public void SelectingAnOwnedCharacterReplacesThePenguin()
    {
        Start();
        Engine.Run(2.1f);
        // Ownership is set before the shop opens, so item 2 shows without its cover and "select 2"
        // finds it pressable.
        PlayerPrefs.SetInt("player02", 1);
        var before = Play.Player();
        Play.Do("shop");
        Play.Do("select 2");
        var switches = Named("Button_switch").Select(b => b.GetComponent<UnityEngine.UI.Button>().interactable).ToArray();
        Assert.Equal(Enumerable.Range(0, 10).Select(i => i != 2), switches);
        Assert.Equal(2, PlayerPrefs.GetInt("Player"));
        Assert.Equal("player02", Play.Player().name);
        Assert.DoesNotContain(before, Engine.Scene);
        // The new penguin is placed at x 0 in place of the old one, which has left the scene.
        Assert.Equal(0, Play.Player().transform.position.x, 3);
    }

    [Fact]
    public void MenuPanelsOpenAndCloseAndTheBlackScreenGoesByItself()
    {
        var game = Start();
        Engine.Run(2.1f);
        foreach (var (button, panel) in new[] { ("coinshop", "UI_dshop"), ("noads", "UI_noad"), ("tutorial", "UI_tutor") })
        {
            Play.Do(button);
            Assert.NotNull(Play.OnScreen(panel));
            Play.Do("close");
            Assert.Null(Play.OnScreen(panel));
        }
        game.CreateBlackScreen();
        // The black screen lasts between 0.9 and 1.1 s, matching the 1 that Play.Build gives its
        // SelfDestroy.
        Engine.Run(0.9f);
        Assert.NotNull(Play.OnScreen("Blackscreen"));
        Engine.Run(0.2f);
        Assert.Null(Play.OnScreen("Blackscreen"));
    }

    [Fact]
    public void TutorialPenguinSpeedsUpSlowsDownAndStops()
    {
        Start();
        Engine.Run(2.1f);
        Play.Do("tutorial");
        var demo = Play.OnScreen("UI_tutor").transform.GetChild(0).gameObject.GetComponent<Penguine_movement>();
        Engine.Run(0.25f);
        float quarter = demo.transform.position.x;
        Engine.Run(0.25f);
        float half = demo.transform.position.x;
        // The second quarter second covers more ground than the first, so the demo speeds up while
        // it is held for 0.5 s.
        Assert.True(half - quarter > quarter);
        Engine.Run(0.25f);
        Assert.True(demo.transform.position.x - half > half - quarter);
        Engine.Run(3);
        float stop = demo.transform.position.x;
        Engine.Run(1);
        Assert.False(demo.tutorial);
        // Once tutorial mode ends the demo stays put: one more second leaves x unchanged.
        Assert.Equal(stop, demo.transform.position.x);
        Assert.True(stop > 4 * half);
    }

    [Fact]
    public void BackgroundsScrollAndSnowAndStonesSlideWithThePlatforms()
    {
        Start();
        Engine.Run(2.1f);
        var background = Engine.Roots().Single(g => g.tag == "BG").transform;
        var clouds = background.GetChild(1).gameObject;
        var snowing = background.GetChild(2);
        // The first pair of flakes comes at 0.5 s, matching the spawner's gap of 0.5 and
        // quantity_per_gap of 2 set in Play.Background.
        Engine.Run(0.4f);
        Assert.Equal(0, snowing.childCount);
        Engine.Run(0.1f);
        Assert.Equal(2, snowing.childCount);
        var firstFlake = snowing.GetChild(0).gameObject;
        Engine.Run(3.3f);
        Assert.Equal(3, background.childCount);
        // At 4 s from the start of the backgrounds, clouds moving 0.8 a second have covered the
        // 3.2 to their rerollP, and a new cloud piece appears under the background.
        Engine.Run(0.2f);
        Assert.Equal("clouds", background.GetChild(3).gameObject.name);
        Engine.Run(2.3f);
        Assert.DoesNotContain(firstFlake, Engine.Scene);
        Assert.Contains(clouds, Engine.Scene);
        // At 8 s the first clouds have moved 6.4, which is their destroyP of -6.4, so they leave
        // the scene.
        Engine.Run(1.7f);
        Assert.DoesNotContain(clouds, Engine.Scene);

        // Land rebuilds the whole scene, so the stone check starts from a fresh round and not from
        // the backgrounds above.
        Land();
        var stone = Named("Stone").Single();
        // The stone sits 0.15 to the left of the third floor and at height -1.25.
        Assert.Equal(Named("floor")[2].transform.position.x - 0.15f, stone.transform.position.x, 3);
        Assert.Equal(-1.25f, stone.transform.position.y, 3);
    }
}
