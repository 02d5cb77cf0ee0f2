/*
 * Plays the game through Game's helpers and FrameLoop to check animals in the field. The tests
 * cover waves placed over time, an attacker that chases the player and hurts it in timed ticks,
 * and one that gives up when the player is far away. They also cover the turn a running animal
 * makes when its probe meets another animal, and how an animal goes away, either past the
 * terrain's edge or as a corpse that returns to the pool.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class AnimalTests
{
    static float Distance (Enemy animal)
    {
        // Distance is in world units and is used to show that a chase closes in on the player.
        return Vector3.Distance (animal.transform.position, Game.Player.transform.position);
    }

    [Fact]
    public void AWaveIsPlacedAtTheStartAndAnotherEvery10Seconds ()
    {
        Game.Launch ();
        Game.Do ("WildPlayButton");
        int first = Game.Animals.Length;
        Assert.InRange (first, 3, 15);
        Assert.All (Game.Animals, a => Assert.Equal ("idle", a.model.animation.playingClip.Substring (0, 4)));
        // 9.8 s is 294 frames of 1/30 s, just short of the 10 s mark, so the count must not change
        // yet.
        Game.Do ("wait 9.8");
        Assert.Equal (first, Game.Animals.Length);
        // 6 more frames reach 10 s, and a second wave of 3 to 15 animals is added to the first.
        Game.Do ("wait 0.2");
        Assert.InRange (Game.Animals.Length, first + 3, first + 15);
    }

    [Fact]
    public void AProvokedAttackerChasesThePlayerAndHurtsItInTicks ()
    {
        Game.Launch ();
        Game.Do ("BattlesButton", "Battle6Button");
        Enemy tiger = Game.Animals[0];
        Game.PlaceInFront (tiger, 7.9f);
        Game.Do ("AttackButton");
        Assert.False (tiger.IsSafe);
        Assert.Equal ("run", tiger.model.animation.playingClip);
        float start = Distance (tiger);
        // This waits at most 90 frames, which is 3 s, stopping as soon as the clip leaves "run".
        for (int frame = 0; frame < 90 && tiger.model.animation.playingClip == "run"; frame++) FrameLoop.Step ();
        Assert.Equal ("attack", tiger.model.animation.playingClip);
        Assert.True (Distance (tiger) < start);
        Game.Do ("wait 0.5");
        // Health reads 100, then 88, then 76, so each tick takes 12 points.
        Assert.Equal ("100", Game.Text ("HealthLabel"));
        Game.Do ("wait 0.2");
        Assert.Equal ("88", Game.Text ("HealthLabel"));
        Game.Do ("wait 0.6");
        Assert.Equal ("76", Game.Text ("HealthLabel"));

        // A tick that misses the player ends the ticks, so none cuts a new chase short.
        Game.PlaceInFront (tiger, 6);
        // This waits at most 30 frames, one second.
        for (int frame = 0; frame < 30 && !tiger.IsSafe; frame++) FrameLoop.Step ();
        Assert.True (tiger.IsSafe);
        Game.Do ("wait 0.4");
        // The tiger is moved back into range 0.4 s after it became safe, to show that a new attack
        // still holds.
        Game.PlaceInFront (tiger, 7.9f);
        Game.Do ("AttackButton", "wait 0.3");
        Assert.False (tiger.IsSafe);
    }

    [Fact]
    public void AnAttackerThatLosesThePlayerGivesUp ()
    {
        Game.Launch ();
        Game.Do ("BattlesButton", "Battle1Button");
        Enemy warthog = Game.Animals[0];
        Game.PlaceInFront (warthog, 5);
        Game.Do ("AttackButton");
        // The warthog is put 80 units straight ahead of the player, and it must give up within 2.1
        // s and be open to provoking again.
        warthog.transform.position = Game.Player.transform.TransformPoint (new Vector3 (0, 0, 80));
        Game.Do ("wait 2.1");
        Assert.True (warthog.IsSafe);
        Assert.True (warthog.CanProvoke ());
    }

    [Fact]
    public void AnAnimalPastTheTerrainsEdgeIsRemoved ()
    {
        Game.Launch ();
        Game.Do ("WildPlayButton");
        Enemy animal = Game.Animals[0];
        // This position lies beyond the terrain's edge at x 1001.
        animal.transform.position = new Vector3 (1001, 0, 500);
        Game.Do ("wait 5.5");
        Assert.True (Game.IsDead (animal));
        // No coins are paid, so the removal does not count as a kill.
        Assert.Equal ("0", Game.Text ("CoinsLabel"));
    }

    [Fact]
    public void AProbeThatMeetsAnotherAnimalTurnsARunningAnimalAway ()
    {
        Game.Launch ();
        Game.Do ("BattlesButton", "Battle1Button");
        Enemy warthog = Game.Animals[0];
        Game.PlaceInFront (warthog, 7.9f);
        // The warthog faces the player, so its run leads away along the player's forward.
        warthog.transform.forward = -Game.Player.transform.forward;
        Game.Do ("AttackButton");
        // A second animal is put 2.5 units ahead of the running warthog.
        Game.Animals[1].transform.position = warthog.transform.TransformPoint (new Vector3 (0, 0, 2.5f));
        float heading = warthog.transform.eulerAngles.y;
        FrameLoop.Step ();
        // Adding 360 keeps the difference positive: a heading of 350 that becomes 22 gives (22 -
        // 350 + 360) % 360 = 32.
        Assert.InRange ((warthog.transform.eulerAngles.y - heading + 360) % 360, 30, 35);
    }

    [Fact]
    public void ACorpseOutOfViewGoesBackToThePool ()
    {
        Game.Launch ();
        Game.Do ("BattlesButton", "Battle2Button", "wait 1");
        Enemy snake = Game.Animals[0];
        Game.Kill (snake);
        Assert.True (snake.dieEffect.activeSelf);
        // 0.3 s is 9 frames, after which the snake's corpse is inactive and free in the pool.
        Game.Do ("wait 0.3");
        Assert.False (snake.gameObject.activeSelf);
        Assert.True (snake.IsFree ());

        Game.Do ("PauseButton", "HomeButton", "BattlesButton", "Battle1Button", "wait 1");
        Enemy warthog = Game.Animals[0];
        Game.Kill (warthog);
        Game.Do ("wait 1");
        // After a full second the corpse is still active and showing "die", so being dead alone
        // does not return it to the pool.
        Assert.Equal ("die", warthog.model.animation.playingClip);
        Assert.True (warthog.gameObject.activeSelf);
        Game.Do ("move 0 1", "wait 3");
        Assert.False (warthog.gameObject.activeSelf);
        Assert.True (warthog.IsFree ());
    }
}
