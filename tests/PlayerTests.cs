/*
 * Drives the game end to end through Game's scripted button presses and timed "move"/"wait" steps,
 * then checks player movement, combat, damage immunity and camera views. Each test calls
 * Game.Launch first and reads results from the player, the enemies, the on-screen labels and
 * Controller. Walk is the shared probe: it returns the distance covered during one second of "move
 * 0 1" input.
 */
using UnityEngine;
using Xunit;

public class PlayerTests
{
    static float Walk ()
    {
        Vector3 from = Game.Player.transform.position;
        // The final "move 0 0" ends the input, so the distance measured covers only the one-second
        // wait.
        Game.Do ("move 0 1", "wait 1", "move 0 0");
        return Vector3.Distance (from, Game.Player.transform.position);
    }

    [Fact]
    public void ThePlayerWalksFasterAfterASpeedUpgrade ()
    {
        Game.Launch ();
        Game.Do ("WildPlayButton");
        float before = Walk ();
        Controller.UpdateSpeed ();
        // One upgrade must scale speed by 32/30, checked to three decimals; for example, 3.0 units
        // walked before means about 3.2 after.
        Assert.Equal (32.0f / 30.0f, Walk () / before, 3);
        Quaternion heading = Game.Player.transform.rotation;
        Game.Do ("move 1 0", "wait 0.5");
        Assert.NotEqual (heading, Game.Player.transform.rotation);
    }

    [Fact]
    public void AnAttackHurtsWithStrengthProvokesAndPaysForAKillOnce ()
    {
        Game.Launch ();
        Controller.UpdateStrength ();
        Game.Do ("BattlesButton", "Battle1Button");
        Enemy warthog = Game.Animals[0];
        Game.PlaceInFront (warthog, 6);
        Game.Do ("AttackButton");
        // The warthog starts at 80 energy and one strengthened attack removes 26, while the second
        // animal stays at 80, so only the animal in front is hit.
        Assert.Equal (80 - 26, warthog.energyBar.valueCurrent);
        Assert.Equal ("run", warthog.model.animation.playingClip);
        Assert.Equal (80, Game.Animals[1].energyBar.valueCurrent);
        Assert.True (warthog.bloodEffect.activeSelf);
        Game.Do ("wait 1");
        Assert.False (warthog.bloodEffect.activeSelf);
        Game.Kill (warthog);
        Assert.Equal ("60", Game.Text ("CoinsLabel"));
        Assert.Equal (new[] { 60, 1 }, new[] { Controller.GetCurrency (), Controller.GetKills (1) });
        int energy = warthog.energyBar.valueCurrent;
        // A later attack on the killed warthog changes neither its energy nor the kill count, so
        // the 60-coin reward is paid only once.
        Game.PlaceInFront (warthog, 3);
        Game.Do ("AttackButton");
        Assert.Equal (energy, warthog.energyBar.valueCurrent);
        Assert.Equal (1, Controller.GetKills (1));
        Enemy other = Game.Animals[1];
        Game.Kill (other);
        Game.PlaceInFront (other, -30);
        Game.Do ("wait 0.1");
        Assert.True (other.IsFree ());
        Assert.False (other.bloodEffect.activeSelf);
    }

    [Fact]
    public void AHurtPlayerIsImmuneForAShortTimeAndADeadOneNoLongerMoves ()
    {
        Game.Launch ();
        Game.Do ("WildPlayButton");
        Game.Player.TakeDamage ();
        Assert.False (Game.Player.CanTakeDamage ());
        // Together with the next wait, this bounds the immunity to between 0.35 and 0.45 seconds
        // after a hit.
        Game.Do ("wait 0.35");
        Assert.False (Game.Player.CanTakeDamage ());
        Game.Do ("wait 0.1");
        Assert.True (Game.Player.CanTakeDamage ());
        // 100 damage ends the game, and a Walk of zero then shows that a dead player cannot move.
        GameController.SharedController ().ApplyPlayerDamage (100);
        Assert.False (Game.Player.CanTakeDamage ());
        Assert.Equal ("Game Over\nCoins: 0\nKills: 0", Game.Text ("GameOverLabel"));
        Assert.Equal (0.0f, Walk ());
    }

    [Fact]
    public void TheCameraFollowsAfterItsIntroAndOnlyThenSwitchesViews ()
    {
        Game.Launch ();
        Game.Do ("WildPlayButton", "CameraButton");
        SmoothFollow follow = Game.Find<SmoothFollow> ();
        // The CameraButton press during the one-second intro leaves the height at 5; after the
        // intro, each press toggles the height between 30 and 5.
        Assert.False (follow.enabled);
        Assert.Equal (5.0f, follow.height);
        Game.Do ("wait 1");
        Assert.True (follow.enabled);
        Assert.Equal (new Vector3 (500, 5, 490).ToString (), Camera.main.transform.position.ToString ());
        Game.Do ("CameraButton");
        Assert.Equal (30.0f, Camera.main.transform.position.y, 3);
        Game.Do ("CameraButton");
        Assert.Equal (5.0f, Camera.main.transform.position.y, 3);
    }
}
