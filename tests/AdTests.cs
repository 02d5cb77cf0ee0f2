/*
 * Checks AdManager by playing the whole game through Game and Program. Interstitials are counted
 * from the console output captured while a play runs. Where a platform name is passed to Launch,
 * Relaunch or Reset, it sets the platform the run plays on. The last two tests compare an Android
 * run with a default run.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class AdTests
{
    /// <summary>How many interstitials AdManager shows while the play runs, from what it logs.</summary>
    static int Interstitials (Action play)
    {
        TextWriter console = Console.Out;
        StringWriter log = new StringWriter ();
        Console.SetOut (log);
        try {
            play ();
        }
        finally {
            Console.SetOut (console);
        }
        // Split gives one more piece than there are matches, so a log holding the line twice
        // splits into 3 pieces and counts 2.
        return log.ToString ().Split (new[] { "Ad Show Interstial" }, StringSplitOptions.None).Length - 1;
    }

    [Fact]
    public void OnADeviceTheFirstInterstitialFetchedIsShownOncePerLaunch ()
    {
        Assert.Equal (1, Interstitials (() => {
            Game.Launch ("Android");
            Game.Do ("wait 1", "WildPlayButton", "PauseButton", "HomeButton", "wait 1");
        }));
        // Each capture counts from zero, so the relaunch must show its own single interstitial.
        Assert.Equal (1, Interstitials (() => {
            Game.Relaunch ("Android");
            Game.Do ("wait 1");
        }));
    }

    [Fact]
    public void ProPlayersAreNeverShownAnInterstitial ()
    {
        Assert.Equal (0, Interstitials (() => {
            Game.Reset ("Android");
            // The flag is set between Reset and Program.Start, so it is in place when the game
            // starts.
            Controller.isProVersion = true;
            Program.Start ();
            Game.Do ("wait 1");
            // The direct call checks that even an explicit request shows nothing.
            AdManager.ShowInterstial ();
        }));
    }

    [Fact]
    public void OffADeviceNoSdkCallIsMadeAndARewardedVideoIsAvailableButPaysNothing ()
    {
        Game.Launch ();
        Game.Do ("RewardedVideoButton", "wait 1");
        Assert.Empty (UnityEngine.Object.FindObjectsOfType<HeyzapSession> ());
        Assert.True (AdManager.IsRewardedVideoAvailable ());
        // The balance stays at 0 even though a rewarded video counts as available.
        Assert.Equal ("0", Game.Text ("CoinsLabel"));
    }

    [Fact]
    public void AWatchedRewardedVideoPaysTheRewardValueThenTheNextOne ()
    {
        Game.Launch ("Android");
        Game.Do ("wait 0.1", "RewardedVideoButton");
        Assert.Equal ("100", Game.Text ("CoinsLabel"));
        Game.Do ("wait 0.1", "RewardedVideoButton");
        // Coins go 0 to 100, then 300, so the second video paid 200, and the value for the next
        // one is 400.
        Assert.Equal ("300", Game.Text ("CoinsLabel"));
        Assert.Equal (400, Controller.GetRewardVideoValue ());
    }
}
