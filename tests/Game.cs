using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

/// <summary>Launches of the game through the example, and what a player does and sees.</summary>
static class Game
{
    static string prefs;

    /// <summary>A first launch: a new progress file, the game's static state as in a new process.</summary>
    public static void Launch (string platform = null)
    {
        Reset (platform);
        Program.Start ();
    }

    public static void Reset (string platform = null)
    {
        prefs = Path.Combine (Path.GetTempPath (), Guid.NewGuid () + ".prefs");
        Relaunch (platform, false);
    }

    /// <summary>A later launch on the same progress file.</summary>
    public static void Relaunch (string platform = null, bool start = true)
    {
        FrameLoop.Quit ();
        Environment.SetEnvironmentVariable ("UNITY_PLAYERPREFS", prefs);
        Environment.SetEnvironmentVariable ("UNITY_PLATFORM", platform);
        typeof (Controller).TypeInitializer.Invoke (null, null);
        typeof (AdManager).TypeInitializer.Invoke (null, null);
        if (start) Program.Start ();
    }

    /// <summary>Typed commands, each of which must be taken.</summary>
    public static void Do (params string[] commands)
    {
        foreach (string command in commands) Assert.Equal ("", Program.Command (command));
    }

    public static bool Shows (string line)
    {
        return Program.Screen ().Split ('\n').Contains (line);
    }

    public static T Find<T> (string name = null) where T : Component
    {
        return UnityEngine.Object.FindObjectsOfType<T> ().First (c => name == null || c.name == name);
    }

    public static string Text (string label)
    {
        return Find<UILabel> (label).text;
    }

    public static Enemy[] Animals { get { return UnityEngine.Object.FindObjectsOfType<Enemy> (); } }

    public static KTPlayer Player { get { return GameController.SharedController ().player; } }

    /// <summary>Brings the animal to the given distance in front of the player, as walking up to it would.</summary>
    public static void PlaceInFront (Enemy animal, float distance)
    {
        animal.transform.position = Player.transform.TransformPoint (new Vector3 (0, 0, distance));
    }

    public static bool IsDead (Enemy animal)
    {
        return animal.CompareTag ("Untagged");
    }

    public static void Kill (Enemy animal)
    {
        while (!IsDead (animal)) {
            PlaceInFront (animal, 3);
            Do ("AttackButton");
        }
    }

    public static string[] Stars ()
    {
        return UnityEngine.Object.FindObjectsOfType<UISprite> ().Select (s => s.spriteName).ToArray ();
    }
}
