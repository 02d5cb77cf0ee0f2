/*
 * Checks the main menu's panels and buttons: each panel replaces the main panel, shows its labels
 * filled from saved progress, and its back button returns to the main panel. Progress is set
 * through Controller before the buttons are pressed. The Upgrades button reached from the pause
 * menu inside a game returns to the Menu scene and opens the upgrades panel.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests
{
    [Fact]
    public void EachMenuOpensFilledInPlaceOfTheMainPanelAndCloses ()
    {
        Game.Launch ();
        // Kill type 2 counts as snake kills and type 9 as tiger kills, so the totals are 3, 1 and
        // 4.
        Controller.UpdateKills (2, 3);
        Controller.UpdateKills (9, 1);
        Controller.UpdateCurrency (50);
        Game.Do ("UpgradesButton");
        // One stamina point and a price of 100 are the values before any upgrade is bought.
        Assert.Equal (new[] { "50", "1", "100" }, new[] { Game.Text ("CoinsLabel"), Game.Text ("StaminaPointsLabel"), Game.Text ("StaminaPriceLabel") });
        Game.Do ("UpgradesBackButton", "KillsButton");
        Assert.False (Game.Shows ("[WildPlayButton]"));
        Assert.Equal (new[] { "3", "1", "4", "50" }, new[] { Game.Text ("SnakeKillsLabel"), Game.Text ("TigerKillsLabel"),
            Game.Text ("TotalKillsLabel"), Game.Text ("TotalCoinsLabel") });
        Game.Do ("KillsBackButton", "BattlesButton");
        Assert.True (Game.Shows ("[Battle6Button]"));
        Game.Do ("BattlesBackButton", "AdventuresButton");
        Assert.True (Game.Shows ("[LevelButton_1]"));
        // Level 2 is listed but marked locked, because only level 1 is unlocked at first.
        Assert.True (Game.Shows ("[LevelButton_2] locked"));
        Game.Do ("AdventuresBackButton");
        Assert.True (Game.Shows ("[WildPlayButton]"));
        Assert.False (Game.Shows ("[LevelButton_1]"));
    }

    [Fact]
    public void UpgradesAreBoughtWithCoinsAndRefusedWithThePopupWhenCoinsAreShort ()
    {
        Game.Launch ();
        Controller.UpdateCurrency (250);
        // Strength and stamina cost 100 each, so 250 coins leaves 50; each bought stat goes to 2
        // points and its price doubles to 200.
        Game.Do ("UpgradesButton", "StrengthUpgradeButton", "StaminaUpgradeButton");
        Assert.Equal (new[] { "50", "2", "200", "2", "200" }, new[] { Game.Text ("CoinsLabel"), Game.Text ("StrengthPointsLabel"),
            Game.Text ("StrengthPriceLabel"), Game.Text ("StaminaPointsLabel"), Game.Text ("StaminaPriceLabel") });
        // Speed also costs 100, more than the 50 coins left, so the popup shows and neither coins
        // nor speed change.
        Game.Do ("SpeedUpgradeButton");
        Assert.True (Game.Shows ("UpgradesPopupLabel: Not enough coins"));
        Assert.Equal (new[] { 50, 30 }, new[] { Controller.GetCurrency (), Controller.GetSpeed () });
        Game.Do ("UpgradesPopupButton");
        Assert.False (Game.Shows ("[UpgradesPopupButton]"));
    }

    [Fact]
    public void ALockedLevelButtonDoesNothingAndAnUnlockedOneLoadsItsAdventure ()
    {
        Game.Launch ();
        Controller.UnlockAdventure (10);
        Game.Do ("AdventuresButton");
        // A rejected command returns a non-empty message; unlocking level 10 leaves level 9
        // locked.
        Assert.NotEqual ("", Program.Command ("LevelButton_9"));
        Game.Do ("LevelButton_10");
        Assert.Equal ("Game", Application.loadedLevelName);
        Assert.Equal ("Adventure 10", Game.Text ("TitleLabel"));
        Assert.Equal ("Tiger Takedown", Game.Text ("HeadingLabel"));
    }

    [Fact]
    public void EachBattleButtonStartsABattleOfItsAnimal ()
    {
        Game.Launch ();
        Constants.EnemyType[] types = { Constants.EnemyType.kEnemyWarthog, Constants.EnemyType.kEnemySnake, Constants.EnemyType.kEnemyScorpion,
                                        Constants.EnemyType.kEnemyElephant, Constants.EnemyType.kEnemyRhino, Constants.EnemyType.kEnemyTiger };
        for (int i = 0; i < types.Length; i++) {
            // Battle button i + 1 starts a battle of types[i], with at least three animals, all of
            // that type.
            Game.Do ("BattlesButton", "Battle" + (i + 1) + "Button");
            Assert.True (Game.Animals.Length >= 3);
            Assert.All (Game.Animals, a => Assert.Equal (types[i], a.type));
            // Three close by, unless an elephant or a rhino came with its herd instead.
            if (Game.Animals.Length == 3)
                Assert.All (Game.Animals, a => Assert.True (Vector3.Distance (a.transform.position, Game.Player.transform.position) < 40));
            // Going home from the pause menu returns to the main menu for the next button.
            Game.Do ("PauseButton", "HomeButton");
        }
    }

    [Fact]
    public void TheGamesUpgradesButtonOpensTheUpgradesMenu ()
    {
        Game.Launch ();
        // The pause menu's Upgrades button loads the Menu scene with the upgrades panel open,
        // clears the switch flag, and restores the normal time scale.
        Game.Do ("WildPlayButton", "PauseButton", "UpgradesButton");
        Assert.Equal ("Menu", Application.loadedLevelName);
        Assert.True (Game.Shows ("[StrengthUpgradeButton]"));
        Assert.False (Controller.shouldSwitchToUpgrades);
        Assert.Equal (1.0f, Time.timeScale);
    }
}
