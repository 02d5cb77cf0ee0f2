/*
 * Drives whole games through typed commands and reads the results from labels, sprites and saved
 * progress. Each test starts with Game.Launch, which gives it a new progress file and fresh static
 * state, so no progress carries over between tests. Some steps call Controller or GameController
 * directly, to set progress or report a kill without playing up to it.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class GameTests
{
    [Fact]
    public void WildPlayEndsWhenTheTimeThatStaminaGivesRunsOut ()
    {
        Game.Launch ();
        // UpdateStamina raises the game time to 240 seconds, so the Wild Play label starts at 239.
        Controller.UpdateStamina ();
        Game.Do ("WildPlayButton");
        Assert.Equal ("239", Game.Text ("TimeLabel"));
        Game.Do ("wait 239");
        // After 239 waited seconds the game is still running; one more second brings the label to
        // 0 and ends it with the Game Over text.
        Assert.True (GameController.SharedController ().CanInteract);
        Game.Do ("wait 1");
        Assert.Equal ("0", Game.Text ("TimeLabel"));
        Assert.Equal ("Game Over\nCoins: 0\nKills: 0", Game.Text ("GameOverLabel"));
        Assert.False (GameController.SharedController ().HasGameStarted);
    }

    [Fact]
    public void ACompletedAdventurePaysItsBonusUnlocksTheNextAndPlayGoesOnToIt ()
    {
        Game.Launch ();
        // Only level 1 is unlocked on a new progress file, so level 6 must be unlocked for its
        // button to load.
        Controller.UnlockAdventure (6);
        Game.Do ("AdventuresButton", "LevelButton_6");
        Assert.Equal (new[] { "Adventure 6", "Baby Elephant", "Kill a baby Elephant" },
                      new[] { Game.Text ("TitleLabel"), Game.Text ("HeadingLabel"), Game.Text ("DescriptionLabel") });
        // Before Play the adventure only shows its briefing: no animals have been spawned and no
        // Home button is offered.
        Assert.Empty (Game.Animals);
        Assert.False (Game.Shows ("[HomeButton]"));
        Game.Do ("PlayButton");
        Enemy baby = Game.Animals.First (a => a.extra == Constants.ExtraType.kExtraBabyElephant);
        Game.PlaceInFront (baby, 3);
        Game.Do ("AttackButton", "wait 1");
        // After the hit and one second the baby is running and is more than 8 m ahead in the
        // player's local space, where z points forward.
        Assert.Equal ("run", baby.model.animation.playingClip);
        Assert.True (Game.Player.transform.InverseTransformPoint (baby.transform.position).z > 8);
        // Game.Kill keeps bringing it to 3 m in front and attacking until its tag becomes
        // Untagged.
        Game.Kill (baby);
        Assert.Equal (new[] { "Star", "Star", "Star" }, Game.Stars ());
        Assert.Equal (3, Controller.GetLevelStars (6));
        Assert.True (Controller.IsAdventureUnlocked (7));
        Assert.Equal (800 + 80, Controller.GetCurrency ());
        Assert.True (Game.Shows ("[HomeButton]"));
        // Completing adventure 6 unlocked adventure 7, and Play now loads its briefing.
        Game.Do ("PlayButton");
        Assert.Equal ("Big Rhino", Game.Text ("HeadingLabel"));
    }

    [Fact]
    public void AFailedAdventureShowsTheFailedPanelWithoutPlay ()
    {
        Game.Launch ();
        // No animal is killed during the 120 waited seconds, so the time runs out and the
        // adventure fails.
        Game.Do ("AdventuresButton", "LevelButton_1", "PlayButton", "wait 120");
        Assert.Equal (new[] { "Star_Background", "Star_Background", "Star_Background" }, Game.Stars ());
        Assert.False (Game.Shows ("[PlayButton]"));
        Assert.True (Game.Shows ("[RestartButton]"));
        Assert.Equal (0, Controller.GetLevelStars (1));
        Assert.False (Controller.IsAdventureUnlocked (2));
    }

    [Fact]
    public void AKillCountsOnlyWithTheAdventuresExtraAndStarsFollowTheThirdsOfTimeLeftKeepingTheBest ()
    {
        Game.Launch ();
        Controller.UnlockAdventure (4);
        Game.Do ("AdventuresButton", "LevelButton_4", "PlayButton");
        EnemyGenerator generator = Game.Find<EnemyGenerator> ();
        // Adventure 4's extra tiger is entry 8 of the generator's enemies array.
        Assert.Same (generator.tigerMate, generator.enemies[8]);
        GameController game = GameController.SharedController ();
        Game.Do ("wait 41");
        // A tiger kill without the adventure's extra leaves the adventure running; only the kill
        // with kExtraTiger completes it.
        game.UpdateData (150, Constants.EnemyType.kEnemyTiger, Constants.ExtraType.kExtraNone);
        Assert.True (game.CanInteract);
        game.UpdateData (150, Constants.EnemyType.kEnemyTiger, Constants.ExtraType.kExtraTiger);
        // With 41 of 120 seconds gone the time left is in the middle third, giving two stars.
        Assert.Equal (new[] { "Star", "Star", "Star_Background" }, Game.Stars ());
        Assert.Equal (2, Controller.GetLevelStars (4));

        // After 81 seconds the time left is in the last third, so only one star is shown, but the
        // saved best stays at 2.
        Game.Do ("RestartButton", "PlayButton", "wait 81");
        GameController.SharedController ().UpdateData (150, Constants.EnemyType.kEnemyTiger, Constants.ExtraType.kExtraTiger);
        Assert.Equal (new[] { "Star", "Star_Background", "Star_Background" }, Game.Stars ());
        Assert.Equal (2, Controller.GetLevelStars (4));

        // A kill with no waiting leaves the top third of the time, and 3 stars replace the stored
        // 2.
        Game.Do ("RestartButton", "PlayButton");
        GameController.SharedController ().UpdateData (150, Constants.EnemyType.kEnemyTiger, Constants.ExtraType.kExtraTiger);
        Assert.Equal (3, Controller.GetLevelStars (4));
    }

    [Fact]
    public void ABattleIsWonWhenAllItsAnimalsAreKilled ()
    {
        Game.Launch ();
        Game.Do ("BattlesButton", "Battle1Button");
        // Battle 1 is still running before each of its three warthogs is killed; the last kill
        // ends it with 180 coins and 3 kills.
        foreach (Enemy warthog in Game.Animals) {
            Assert.True (GameController.SharedController ().CanInteract);
            Game.Kill (warthog);
        }
        Assert.Equal ("Battle Won\nCoins: 180\nKills: 3", Game.Text ("GameOverLabel"));
    }

    [Fact]
    public void PauseStopsTimeMotionAndAttacksUntilResume ()
    {
        Game.Launch ();
        Game.Do ("BattlesButton", "Battle6Button");
        Enemy tiger = Game.Animals[0];
        Game.PlaceInFront (tiger, 7);
        // The tiger is hit at 7 m just before the pause. While paused, the attack and the three
        // seconds change neither the time, its position nor its full energy bar.
        Game.Do ("AttackButton", "PauseButton");
        Vector3 at = tiger.transform.position;
        string time = Game.Text ("TimeLabel");
        Game.Do ("AttackButton", "wait 3");
        Assert.Equal (0.0f, Time.timeScale);
        Assert.Equal (time, Game.Text ("TimeLabel"));
        Assert.Equal (at, tiger.transform.position);
        Assert.Equal (100, tiger.energyBar.valueCurrent);
        Assert.True (Game.Shows ("[ResumeButton]"));
        // One second after Resume the timer and the tiger move again.
        Game.Do ("ResumeButton", "wait 1");
        Assert.False (Game.Shows ("[ResumeButton]"));
        Assert.NotEqual (time, Game.Text ("TimeLabel"));
        Assert.NotEqual (at, tiger.transform.position);
    }

    [Fact]
    public void ItRainsInEveryFifthGame ()
    {
        Game.Launch ();
        Game.Do ("WildPlayButton");
        // Each round checks the rain and then starts a new game from the pause menu. Rain is off
        // in the first five rounds and on in the sixth.
        for (int game = 1; game <= 6; game++) {
            Assert.Equal (game == 6, Game.Find<EffectsHandler> ().rainEffects.Any (rain => rain.activeSelf));
            Game.Do ("PauseButton", "RestartButton");
        }
    }
}
