/*
 * Checks that the defaults are seeded on the first launch, how prices, points and the reward value
 * grow, and that saved progress survives a restart. A second process of the example reads the same
 * progress file as the test, found through the UNITY_PLAYERPREFS variable it inherits.
 * Game.Relaunch reruns the static initializers on that file, standing in for a later launch in the
 * same process.
 */
using System;
using System.Diagnostics;
using System.IO;
using Xunit;

public class ProgressTests
{
    [Fact]
    public void TheFirstLaunchSeedsOnceAndProgressOutlivesARestart ()
    {
        Game.Launch ();
        // These are the defaults on a new progress file: reward value, strength, speed, stamina
        // and the three upgrade prices.
        Assert.Equal (new[] { 100, 20, 30, 120, 100, 100, 100 }, new[] { Controller.GetRewardVideoValue (),
            Controller.GetStrength (), Controller.GetSpeed (), Controller.GetStamina (),
            Controller.GetStrengthUpgradePrice (), Controller.GetSpeedUpgradePrice (), Controller.GetStaminaUpgradePrice () });
        Controller.UpdateCurrency (500);
        Controller.UpdateStrength ();
        Controller.UpdateKills (2, 3);
        Controller.SetAventureStars (4, 2);

        // A new process on the same file: the example itself, under Mono.
        ProcessStartInfo start = new ProcessStartInfo ("mono", "\"" + Path.Combine (AppDomain.CurrentDomain.BaseDirectory, "Example.exe") + "\"");
        start.UseShellExecute = false;
        start.RedirectStandardInput = true;
        start.RedirectStandardOutput = true;
        Process process = Process.Start (start);
        // Closing standard input ends the command list. Reading all output before WaitForExit
        // keeps the child from blocking on a full output pipe.
        process.StandardInput.Write ("UpgradesButton\nUpgradesBackButton\nKillsButton\nKillsBackButton\nAdventuresButton\n");
        process.StandardInput.Close ();
        string screen = process.StandardOutput.ReadToEnd ();
        process.WaitForExit ();
        // One strength upgrade shows as 2 points at a price of 200; speed is still at 1 point.
        Assert.Contains ("CoinsLabel: 500\nStrengthPointsLabel: 2\nStrengthPriceLabel: 200\nSpeedPointsLabel: 1", screen);
        Assert.Contains ("SnakeKillsLabel: 3", screen);
        Assert.Contains ("TotalKillsLabel: 3\nTotalCoinsLabel: 500", screen);
        // Setting stars on adventure 4 makes its button enabled while 3 and 5 stay locked.
        Assert.Contains ("[LevelButton_3] locked\n[LevelButton_4]\n[LevelButton_5] locked", screen);

        Game.Relaunch ();
        Assert.Equal (100, Controller.GetRewardVideoValue ());
        // 26 is the seeded 20 plus one upgrade of 6, so the later launch did not seed over stored
        // values.
        Assert.Equal (26, Controller.GetStrength ());
        Assert.Equal (2, Controller.GetLevelStars (4));
    }

    [Fact]
    public void PricesDoubleFrom100AndPointsComeFromTheRawStatsCappedAt10 ()
    {
        Game.Launch ();
        Controller.UpdateStamina ();
        // One stamina upgrade from 120 gives 2 points, a game time of 240 and a price of 200.
        Assert.Equal (new[] { 2, 240, 200 }, new[] { Controller.GetStaminaPoints (), Controller.GetGameTime (), Controller.GetStaminaUpgradePrice () });
        Controller.UpdateSpeed ();
        Assert.Equal (new[] { 2, 200 }, new[] { Controller.GetSpeedPoints (), Controller.GetSpeedUpgradePrice () });
        for (int i = 0; i < 11; i++) Controller.UpdateStrength ();
        // Eleven upgrades add 6 each, 20 + 66 = 86; the points stop at 10, and the price of 100
        // has doubled eleven times, to 204800.
        Assert.Equal (86, Controller.GetStrength ());
        Assert.Equal (10, Controller.GetStrengthPoints ());
        Assert.Equal (100 << 11, Controller.GetStrengthUpgradePrice ());
    }

    [Fact]
    public void UnlockingNeverOverwritesStarsAndLevel1IsAlwaysUnlocked ()
    {
        Game.Launch ();
        Assert.True (Controller.IsAdventureUnlocked (1));
        Assert.False (Controller.IsAdventureUnlocked (2));
        // Adventure 0 counts as locked.
        Assert.False (Controller.IsAdventureUnlocked (0));
        Controller.UnlockAdventure (2);
        Assert.True (Controller.IsAdventureUnlocked (2));
        // A newly unlocked adventure has -1 stars, and unlocking an adventure that already has
        // stars keeps them.
        Assert.Equal (-1, Controller.GetLevelStars (2));
        Controller.SetAventureStars (3, 3);
        Controller.UnlockAdventure (3);
        Assert.Equal (3, Controller.GetLevelStars (3));
    }

    [Fact]
    public void CoinTotalCountsOnlyEarningsAndTheRewardValueClimbsTo1000 ()
    {
        Game.Launch ();
        Controller.UpdateCurrency (300);
        Controller.UpdateCurrency (-200);
        Assert.Equal (100, Controller.GetCurrency ());
        // Spending 200 lowers the current coins but not the total earned.
        Assert.Equal (300, Controller.GetTotalCurrency ());
        int[] values = new int[7];
        for (int i = 0; i < values.Length; i++) {
            values[i] = Controller.GetRewardVideoValue ();
            Controller.UpdateRewardVideoValue ();
        }
        // The value doubles from 100 to 200 and to 400, then rises by 200 per step until it stays
        // at 1000.
        Assert.Equal (new[] { 100, 200, 400, 600, 800, 1000, 1000 }, values);
    }

    [Fact]
    public void KillsAreSummedOverTypes1To9AndEveryAdventureHasACountForEachTarget ()
    {
        Game.Launch ();
        for (int type = 0; type <= 10; type++) Controller.UpdateKills (type, type);
        // Each type adds as many kills as its number; 45 is 1 + 2 + ... + 9, so types 0 and 10 are
        // left out of the total.
        Assert.Equal (45, Controller.GetTotalKills ());
        // The static adventureNumber field selects which adventure's data GetAdventuresData
        // returns, here each of 1 to 12.
        for (Controller.adventureNumber = 1; Controller.adventureNumber <= 12; Controller.adventureNumber++) {
            Constants.AdventuresData data = Controller.GetAdventuresData ();
            Assert.Equal (data.TargetType ().Length, data.KillCount ().Length);
            Assert.DoesNotContain (Constants.EnemyType.kEnemyNone, data.TargetType ());
            Assert.DoesNotContain (0, data.KillCount ());
        }
    }
}
