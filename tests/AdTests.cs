using System;
using System.IO;
using UnityEngine;
using Xunit;

public class AdTests
{
    static int Shown (StringWriter log)
    {
        return log.ToString ().Split (new[] { "Ad Show Interstial" }, StringSplitOptions.None).Length - 1;
    }

    static StringWriter Log ()
    {
        StringWriter log = new StringWriter ();
        Console.SetOut (log);
        return log;
    }

    [Fact]
    public void OnADeviceTheFirstInterstitialFetchedIsShownOncePerLaunch ()
    {
        TextWriter console = Console.Out;
        StringWriter log = Log ();
        try {
            Game.Launch ("Android");
            Game.Do ("wait 1", "WildPlayButton", "PauseButton", "HomeButton", "wait 1");
            Assert.Equal (1, Shown (log));
            Game.Relaunch ("Android");
            Game.Do ("wait 1");
            Assert.Equal (2, Shown (log));
        }
        finally {
            Console.SetOut (console);
        }
    }

    [Fact]
    public void ProPlayersAreNeverShownAnInterstitial ()
    {
        TextWriter console = Console.Out;
        StringWriter log = Log ();
        try {
            Game.Reset ("Android");
            Controller.isProVersion = true;
            Program.Start ();
            Game.Do ("wait 1");
            AdManager.ShowInterstial ();
            Assert.Equal (0, Shown (log));
        }
        finally {
            Console.SetOut (console);
        }
    }

    [Fact]
    public void OffADeviceNoSdkCallIsMadeAndARewardedVideoIsAvailableButPaysNothing ()
    {
        Game.Launch ();
        Game.Do ("RewardedVideoButton", "wait 1");
        Assert.Empty (UnityEngine.Object.FindObjectsOfType<HeyzapSession> ());
        Assert.True (AdManager.IsRewardedVideoAvailable ());
        Assert.Equal ("0", Game.Text ("CoinsLabel"));
    }

    [Fact]
    public void AWatchedRewardedVideoPaysTheRewardValueThenTheNextOne ()
    {
        Game.Launch ("Android");
        Game.Do ("wait 0.1", "RewardedVideoButton");
        Assert.Equal ("100", Game.Text ("CoinsLabel"));
        Game.Do ("wait 0.1", "RewardedVideoButton");
        Assert.Equal ("300", Game.Text ("CoinsLabel"));
        Assert.Equal (400, Controller.GetRewardVideoValue ());
    }
}
