using System.Linq;
using UnityEngine;
using Xunit;

// One static scene: the tests run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    static Gamecontrol Start()
    {
        PlayerPrefs.DeleteAll();
        Random.InitState(1);
        return Play.Build();
    }

    static GameObject[] Named(string name) => Engine.Scene.Where(g => g.name == name).ToArray();

    [Fact]
    public void LogoGivesWayToTheMenuFirstPlatformPlayerAndBackground()
    {
        var game = Start();
        Engine.Run(2.1f);
        var roots = Engine.Roots().Select(g => g.name).ToArray();
        Assert.Equal(new[] { "Gamecontrol", "UI_menu", "floor", "player00" }, roots.Where(n => !n.StartsWith("BG")));
        Assert.Single(roots, n => n.StartsWith("BG"));
        Assert.Equal(1.28f, Named("floor")[0].transform.position.x, 3);
        Assert.Equal(256, game.Floor_length[0]);
        Assert.Equal(16, Named("floor")[0].transform.localScale.x);
    }
}
