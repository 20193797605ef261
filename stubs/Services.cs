// Stand-ins for the mobile services the game calls: interstitial ads (UM_ad), the leaderboard
// (UM_GameServiceManager), achievements (UM_achievement) and the native rating pop-up
// (MobileNativeRateUs). Each call prints one line and keeps what it was sent for the tests.
using System;
using UnityEngine;

public class UM_ad : MonoBehaviour
{
    public bool loaded;
    public int shown;

    public void LoadInterstitialAd()
    {
        loaded = true;
        Console.WriteLine("[ad] interstitial loaded");
    }

    public void ShowInterstitialAd()
    {
        Console.WriteLine(loaded ? "[ad] interstitial shown" : "[ad] no interstitial loaded");
        if (loaded) shown++;
        loaded = false;
    }
}

public class UM_GameServiceManager
{
    public static readonly UM_GameServiceManager Instance = new UM_GameServiceManager();
    public string leaderboard;
    public int score;

    public void SubmitScore(string leaderboardId, int score)
    {
        leaderboard = leaderboardId;
        this.score = score;
        Console.WriteLine("[leaderboard] " + leaderboardId + ": " + score);
    }
}

public class UM_achievement : MonoBehaviour
{
    public int score;
    public int unlocked;

    /// <summary>
    /// Reports the best score saved under "Highscore".
    /// </summary>
    public void renewScore()
    {
        score = PlayerPrefs.GetInt("Highscore");
        Console.WriteLine("[achievements] best score " + score);
    }

    /// <summary>
    /// Reports how many of player00 to player09 are owned.
    /// </summary>
    public void renewunlock()
    {
        unlocked = 0;
        for (int i = 0; i < 10; i++)
            if (PlayerPrefs.GetInt("player0" + i) == 1) unlocked++;
        Console.WriteLine("[achievements] characters owned " + unlocked);
    }
}

public class MobileNativeRateUs
{
    public static int shown;

    public MobileNativeRateUs(string title, string message)
    {
        shown++;
        Console.WriteLine("[rate us] " + title + " " + message);
    }
}
