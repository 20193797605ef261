// The start: does the Unity host's part. It builds the scene the editor would hold (art left out),
// runs the frame loop and turns typed commands into what a finger does on the phone.
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Play
{
    public static Gamecontrol Game;

    public static void Main()
    {
        Build();
        Console.WriteLine(Status());
        for (string line; (line = Console.ReadLine()) != null;)
            if (line.Trim().Length > 0) Console.WriteLine(Do(line));
    }

    /// <summary>
    /// The scene: Gamecontrol with its services and sounds, the score panel, the logo, and the prefabs
    /// that Gamecontrol's fields name.
    /// </summary>
    public static Gamecontrol Build()
    {
        Engine.Reset();
        var control = New("Gamecontrol", "Gamecontrol");
        Game = control.AddComponent<Gamecontrol>();
        Game.UM_ad_script = control.AddComponent<UM_ad>();
        control.AddComponent<UM_achievement>();
        Game.A_scroe = control.AddComponent<AudioSource>();
        Game.A_button = control.AddComponent<AudioSource>();
        Game.UI_score = New("UI_score");
        Game.UI_score.SetActive(false);
        Game.Text_score = New("Text_score", parent: Game.UI_score).AddComponent<Text>();
        Game.Text_best = New("Text_best", parent: Game.UI_score).AddComponent<Text>();
        Game.Text_coins = New("Text_coins", parent: Game.UI_score).AddComponent<Text>();

        // The floor is tagged "ice" too, so that a restart also clears old platforms.
        Game.floor = New("floor", "ice");
        Game.floor.AddComponent<Movetoposition>();
        Game.ice = New("ice", "ice");
        Game.ice.AddComponent<Ice_increase>().A_ice = Game.ice.AddComponent<AudioSource>();
        Game.ice.AddComponent<Drop>().enabled = false;
        Game.Stone = New("Stone", "stone");
        Game.Stone.AddComponent<Stone_movetoposition>();
        for (int i = 0; i < 10; i++) typeof(Gamecontrol).GetField("player0" + i).SetValue(Game, Penguin("player0" + i));
        for (int i = 0; i < 5; i++) typeof(Gamecontrol).GetField("BG0" + i).SetValue(Game, Background("BG0" + i));

        Game.UI_menu = New("UI_menu");
        Game.UI_gameover = New("UI_gameover");
        Game.New_hiscore = New("New_hiscore");
        Game.Blackscreen = New("Blackscreen");
        Game.Blackscreen.AddComponent<SelfDestroy>().a = 1;
        Game.UI_dshop = New("UI_dshop");
        Game.UI_noad = New("UI_noad");
        Game.UI_tutor = New("UI_tutor");
        var demo = Penguin("player00");
        demo.transform.parent = Game.UI_tutor.transform;
        Game.UI_tutor.AddComponent<TutorialAnimation>().demo = demo.GetComponent<Penguine_movement>();
        Game.UI_shop = New("UI_shop");
        for (int i = 0; i < 10; i++)
        {
            var item = New("item0" + i, parent: Game.UI_shop).AddComponent<Shopping>();
            item.ProductName = "player0" + i;
            item.ProductCode = i;
            item.price = 100 * i;
            item.cover = New("cover", parent: item.gameObject);
            item.Button_switch = New("Button_switch", "playerbutton", item.gameObject).AddComponent<Button>();
            item.Text_price = New("Text_price", parent: item.gameObject).AddComponent<Text>();
        }

        var logo = New("Logo").AddComponent<Logo>();
        logo.time = 2;
        logo.Gamecontrol = Game;
        Engine.Load(control, Game.UI_score, logo.gameObject);
        return Game;
    }

    static GameObject New(string name, string tag = "Untagged", GameObject parent = null)
    {
        var gameObject = new GameObject(name) { tag = tag };
        if (parent != null) gameObject.transform.parent = parent.transform;
        return gameObject;
    }

    static GameObject Penguin(string name)
    {
        var penguin = New(name);
        var movement = penguin.AddComponent<Penguine_movement>();
        movement.A_Speedup = penguin.AddComponent<AudioSource>();
        movement.A_Speeddown = penguin.AddComponent<AudioSource>();
        penguin.AddComponent<Animator>();
        penguin.AddComponent<Drop>().enabled = false;
        return penguin;
    }

    /// <summary>
    /// A background: hills that scroll while the platforms slide, clouds that always scroll, and snow.
    /// Each piece's pf is a piece prefab; two prefabs name each other so that the pieces follow on.
    /// </summary>
    static GameObject Background(string name)
    {
        var background = New(name, "BG");
        foreach (var (piece, speed) in new[] { ("hills", -1f), ("clouds", -0.8f) })
        {
            var pieces = Enumerable.Range(0, 3).Select(_ => New(piece).AddComponent<RolloverBG>()).ToArray();
            for (int i = 0; i < pieces.Length; i++)
            {
                var p = pieces[i];
                p.speed = new Vector3(speed, 0, 0);
                p.rerollP = new Vector3(-3.2f, 0, 0);
                p.spawnP = new Vector3(3.2f, 0, 0);
                p.destroyP = new Vector3(-6.4f, 0, 0);
                p.moveitself = piece == "clouds";
                p.pf = pieces[(i + 1) % 2].gameObject;
            }
            pieces[2].transform.parent = background.transform;
        }
        var snow = New("snow").AddComponent<SnowingBG>();
        snow.speed = new Vector3(0, -2, 0);
        snow.destroyPoint = -5.5f;
        snow.updown = true;
        snow.minsize = 0.4f;
        var spawner = New("snowing", parent: background).AddComponent<SnowingBGspawner>();
        spawner.SpawnPosition0 = new Vector3(-3.2f, 5.5f, 0);
        spawner.SpawnPosition1 = new Vector3(3.2f, 6, 0);
        spawner.gap = 0.5f;
        spawner.quantity_per_gap = 2;
        spawner.snow = snow.gameObject;
        return background;
    }

    /// <summary>
    /// Does one typed command and returns the line of what the screen shows after it.
    /// </summary>
    public static string Do(string line)
    {
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        float number = words.Length > 1 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out var n) ? n : -1;
        var menu = OnScreen("UI_menu");
        var shop = OnScreen("UI_shop");
        var gameover = OnScreen("UI_gameover");
        var item = shop != null && number >= 0 && number < 10 ? shop.transform.GetChild((int)number).gameObject.GetComponent<Shopping>() : null;
        var panel = Engine.Roots().LastOrDefault(g => new[] { "UI_shop", "UI_dshop", "UI_noad", "UI_tutor" }.Contains(g.name));
        bool done = words[0] switch
        {
            "wait" => Pass(false, number),
            "hold" => Pass(true, number),
            "play" => Press(menu, () => { Game.Startgame(); Object.Destroy(menu); }),
            "restart" => Press(gameover, () => { Game.CreateBlackScreen(); Game.restart(); Object.Destroy(gameover); }),
            "shop" => Press(menu, Game.Createshop),
            "coinshop" => Press(menu, Game.Createdshop),
            "noads" => Press(menu, Game.CreateNoad),
            "tutorial" => Press(menu, Game.CreateTutor),
            // The cover is the buy button; the switch under it can be pressed once the cover is gone.
            "buy" => Press(item != null && Engine.Scene.Contains(item.cover) ? shop : null, () => item.detectprice()),
            "select" => Press(item != null && !Engine.Scene.Contains(item.cover) && item.Button_switch.interactable ? shop : null, () => item.setplayer()),
            "close" => Press(panel, () => Object.Destroy(panel)),
            _ => false
        };
        return (done ? "" : "no such command or button on screen: " + line + "\n") + Status();
    }

    public static GameObject OnScreen(string name) => Engine.Roots().FirstOrDefault(g => g.name == name);

    static bool Pass(bool touch, float seconds)
    {
        if (seconds < 0) return false;
        Engine.Touch(touch);
        Engine.Run(seconds);
        Engine.Touch(false);
        return true;
    }

    /// <summary>
    /// A button on the given panel: plays the button sound and does its job within one frame.
    /// </summary>
    static bool Press(GameObject panel, Action click)
    {
        if (panel == null) return false;
        Game.PlayAudio_button();
        click();
        Engine.Run(Engine.Frame);
        return true;
    }

    public static GameObject Player() => (GameObject)typeof(Gamecontrol).GetField("player", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(Game);

    public static string Status()
    {
        var p = Player()?.transform.position;
        var names = Engine.Roots().GroupBy(g => g.name).Select(g => g.Key + (g.Count() > 1 ? " x" + g.Count() : ""));
        return FormattableString.Invariant($"score {Gamecontrol.Score} | best {Gamecontrol.Highscore} | coins {Gamecontrol.Coins} | player ") +
            (p == null ? "none" : FormattableString.Invariant($"({p.Value.x:0.00}, {p.Value.y:0.00})")) + " | on screen: " + string.Join(", ", names);
    }
}

/// <summary>
/// Plays the tutorial's animation on the demo penguin as Unity's animation would: it holds for 0.5 s,
/// lets go, and tells where the penguin stopped once it leaves tutorial mode.
/// </summary>
public class TutorialAnimation : MonoBehaviour
{
    public Penguine_movement demo;

    void Start()
    {
        StartCoroutine("Animate");
    }

    IEnumerator Animate()
    {
        demo.tutorial = demo.inputNum = demo.Ttrigger0 = true;
        yield return new WaitForSeconds(0.5f);
        demo.inputNum = false;
        demo.Ttrigger1 = true;
        while (demo.tutorial) yield return null;
        Console.WriteLine(FormattableString.Invariant($"[tutorial] the demo penguin stopped at x {demo.transform.position.x:0.00}"));
    }
}
