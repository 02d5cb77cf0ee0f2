/*
 * Runs one game in the game scene, moving between the Started, Paused and Ended states and a
 * not-yet-started adventure that waits for Play. Start either shows an adventure's start panel or
 * calls StartGame. Update counts timeLeft down each frame while Started and ends the game when it
 * reaches zero. The public methods pause, leave or restart, apply damage to the player and record
 * kills, and any of them can call EndGame. Progress that outlives a scene is kept in the static
 * Controller. This object keeps only this game's health, coins, kills and adventure target counts,
 * and each load of the game scene builds a fresh instance.
 */
using UnityEngine;

/// <summary>
/// The game scene: starts wild play, an adventure or a battle, counts down the time that stamina
/// gives, keeps the player's health and this game's coins and kills, and ends the game.
/// </summary>
public class GameController : MonoBehaviour
{
    public KTPlayer player;
    public EnemyGenerator enemyGenerator;
    public AdventuresPanel adventuresPanel;
    public GameObject pausePanel;
    public GameObject gameOverPanel;
    public UILabel gameOverLabel;
    public UILabel timeLabel;
    public UILabel healthLabel;
    public UILabel coinsLabel;
    public float maxTerrainXPos;
    public float maxTerrainZPos;
    public int playerHealth = 100;
    /// <summary>
    /// Set in Awake, so other scripts can reach the instance through SharedController only once
    /// Awake has run; each new load of the game scene overwrites it.
    /// </summary>
    static GameController sharedController;
    Constants.GameState state;
    Constants.AdventuresData data;
    /// <summary>
    /// One counter for each entry of data.KillCount (); StartGame allocates it only for adventures,
    /// and only UpdateData's adventure branch reads it.
    /// </summary>
    int[] targetKills;
    /// <summary>
    /// The full time is kept apart from timeLeft because EndGame measures timeLeft against it to
    /// award stars.
    /// </summary>
    float gameTime;
    float timeLeft;
    int health;
    int coins;
    int kills;
    bool isCompleted;

    // ------------------------------------------------------------------------

    public static GameController SharedController ()
    {
        return sharedController;
    }

    // ------------------------------------------------------------------------

    void Awake ()
    {
        sharedController = this;
        // Runs in Awake so that Controller is ready before Start and the other scripts ask it for
        // the game type.
        Controller.Init ();
    }

    // ------------------------------------------------------------------------

    void Start ()
    {
        // An adventure waits on its start panel until Play; the other games start at once.
        if (Controller.GetGameType () == Constants.GameType.kGameTypeAdventures) {
            // data is fetched only here, so StartGame, EndGame and UpdateData read it only in
            // their adventure branches.
            data = Controller.GetAdventuresData ();
            // The start panel is shown with 0 stars; the panel types for completed and failed runs
            // carry the stars won.
            adventuresPanel.Init (Constants.AdventuresPanelType.kAdventuresPanelStart, AdventureTitle (),
                                  data.Heading (), data.Description (), 0);
        }
        else {
            StartGame ();
        }
    }

    // ------------------------------------------------------------------------

    void Update ()
    {
        if (state == Constants.GameState.kGameStateStarted) {
            timeLeft -= Time.deltaTime;
            // The countdown runs only in Started, so a paused or ended game keeps its time.
            // Clamping to zero makes the label show 0, and EndGame moves the state out of Started,
            // so this branch fires once.
            if (timeLeft <= 0.0f) {
                timeLeft = 0.0f;
                EndGame (false);
            }
            UpdateLabels ();
        }
    }

    // ------------------------------------------------------------------------

    void StartGame ()
    {
        // The length of the game comes from Controller; a restart reads it again through a fresh
        // instance.
        gameTime = Controller.GetGameTime ();
        timeLeft = gameTime;
        health = playerHealth;
        state = Constants.GameState.kGameStateStarted;

        if (Controller.GetGameType () == Constants.GameType.kGameTypeAdventures) {
            // All target counters start at 0. The generator is given only the first target type,
            // together with the extra kind and how many extras to place.
            targetKills = new int[data.KillCount ().Length];
            enemyGenerator.Init (data.Extra (), data.ExtraCount (), data.TargetType () [0]);
        }
        else {
            // Wild play and battles get no extra animals and no target type.
            enemyGenerator.Init (Constants.ExtraType.kExtraNone, 0, Constants.EnemyType.kEnemyNone);
        }
        UpdateLabels ();
    }

    // ------------------------------------------------------------------------

    void UpdateLabels ()
    {
        // The cast truncates, so 12.9 seconds left shows as 12.
        timeLabel.text = ((int)timeLeft).ToString ();
        healthLabel.text = health.ToString ();
        coinsLabel.text = coins.ToString ();
    }

    // ------------------------------------------------------------------------

    string AdventureTitle ()
    {
        return "Adventure " + Controller.adventureNumber;
    }

    // ------------------------------------------------------------------------

    void EndGame (bool completed)
    {
        state = Constants.GameState.kGameStateEnded;
        isCompleted = completed;
        enemyGenerator.StopGeneration ();

        if (Controller.GetGameType () == Constants.GameType.kGameTypeAdventures) {
            int level = Controller.adventureNumber;
            int stars = 0;
            Constants.AdventuresPanelType type = Constants.AdventuresPanelType.kAdventuresPanelFailed;

            if (completed) {
                type = Constants.AdventuresPanelType.kAdventuresPanelCompleted;
                stars = 1;
                // With gameTime 90, more than 60 seconds left gives 3 stars and more than 30 gives
                // 2. The comparisons are strict, so exactly 60 left gives 2 stars and exactly 30
                // gives 1.
                if (timeLeft > gameTime * 2.0f / 3.0f) {
                    stars = 3;
                }
                else if (timeLeft > gameTime / 3.0f) {
                    stars = 2;
                }
                // Stars only ever rise; a replay with fewer keeps the best.
                if (stars > Controller.GetLevelStars (level)) {
                    Controller.SetAventureStars (level, stars);
                }
                // The last adventure has no next one to unlock.
                if (level < Controller.maxAdventures) {
                    Controller.UnlockAdventure (level + 1);
                }
                // The adventure bonus is paid only on completion, on top of the coins that kills
                // have already paid into Controller.
                Controller.UpdateCurrency (data.BonusValue ());
            }
            adventuresPanel.Init (type, AdventureTitle (), data.Heading (), data.Description (), stars);
        }
        else {
            // Wild play always shows Game Over; only battles report a win or a loss.
            string result = "Game Over";
            if (Controller.GetGameType () == Constants.GameType.kGameTypeBattles) {
                result = completed ? "Battle Won" : "Battle Lost";
            }
            gameOverPanel.SetActive (true);
            // The label spans three lines, for example "Battle Won\nCoins: 120\nKills: 3".
            gameOverLabel.text = result + "\nCoins: " + coins + "\nKills: " + kills;
        }
    }

    // ------------------------------------------------------------------------
    // Methods
    // ------------------------------------------------------------------------

    public bool HasGameStarted
    {
        get {
            // Paused counts as started, while CanInteract below is true only in Started, so a
            // pause blocks input and damage but the game still counts as running.
            return state == Constants.GameState.kGameStateStarted ||
                state == Constants.GameState.kGameStatePaused;
        }
    }

    // ------------------------------------------------------------------------

    public bool CanInteract
    {
        get { return state == Constants.GameState.kGameStateStarted; }
    }

    // ------------------------------------------------------------------------

    public void PauseGame (bool shouldPause)
    {
        // A time scale of 0 makes Time.deltaTime 0, which freezes movement and timers along with
        // the countdown.
        state = shouldPause ? Constants.GameState.kGameStatePaused : Constants.GameState.kGameStateStarted;
        Time.timeScale = shouldPause ? 0.0f : 1.0f;
        pausePanel.SetActive (shouldPause);
    }

    // ------------------------------------------------------------------------

    public void HomePressed ()
    {
        // The scale is reset before loading because a pause sets it to 0, and Time.timeScale stays
        // as it is across a scene load.
        Time.timeScale = 1.0f;
        Application.LoadLevel ("Menu");
    }

    // ------------------------------------------------------------------------

    public void RestartPressed ()
    {
        // The game type, adventure and battle stay as they are in Controller.
        Time.timeScale = 1.0f;
        Application.LoadLevel ("Game");
    }

    // ------------------------------------------------------------------------

    public void UpgradesPressed ()
    {
        // The flag is set before HomePressed loads the menu, so the menu can read it when it
        // starts.
        Controller.shouldSwitchToUpgrades = true;
        HomePressed ();
    }

    // ------------------------------------------------------------------------

    public void AdventuresPlayClicked ()
    {
        // Play either starts an adventure waiting on its start panel or, after a completed one,
        // loads the next. Once the last adventure is done the number stays the same and that
        // adventure reloads. After a failed adventure this click does nothing.
        if (state == Constants.GameState.kGameStateNotStarted) {
            adventuresPanel.gameObject.SetActive (false);
            StartGame ();
        }
        else if (state == Constants.GameState.kGameStateEnded && isCompleted) {
            if (Controller.adventureNumber < Controller.maxAdventures) {
                Controller.adventureNumber++;
            }
            Application.LoadLevel ("Game");
        }
    }

    // ------------------------------------------------------------------------

    public void ApplyPlayerDamage (int damage)
    {
        // Damage counts only while Started, so none is taken before Play, while paused or after
        // the end.
        if (!CanInteract) {
            return;
        }
        health -= damage;
        // Health is clamped at 0. EndGame leaves the Started state, so later hits return at the
        // check above and the player dies only once.
        if (health <= 0) {
            health = 0;
            player.Die ();
            EndGame (false);
        }
        UpdateLabels ();
    }

    // ------------------------------------------------------------------------

    public void UpdateData (int reward, Constants.EnemyType type, Constants.ExtraType extra)
    {
        // Enemy has already paid the reward into Controller; these are this game's own counts.
        coins += reward;
        kills++;
        UpdateLabels ();

        // A kill counts towards an adventure only if it matches a target type and the adventure's
        // single extra kind, and it stops counting once that entry is full. Example: targets
        // [Snake, Chicken] with counts [2, 1]. Two snake kills and one chicken kill fill every
        // entry, and the next check ends the game as completed.
        if (Controller.GetGameType () == Constants.GameType.kGameTypeAdventures) {
            bool isDone = true;
            for (int i = 0; i < targetKills.Length; i++) {
                if (data.TargetType () [i] == type && data.Extra () == extra &&
                    targetKills [i] < data.KillCount () [i]) {
                    targetKills [i]++;
                }
                if (targetKills [i] < data.KillCount () [i]) {
                    isDone = false;
                }
            }
            if (isDone) {
                EndGame (true);
            }
        }
        else if (Controller.GetGameType () == Constants.GameType.kGameTypeBattles &&
                 kills >= Controller.battleEnemyCount) {
            // A battle is won once this game's kills reach Controller.battleEnemyCount, counting
            // kills of any kind.
            EndGame (true);
        }
    }

    // ------------------------------------------------------------------------

    public int GetEnemyTypeNumber (Constants.EnemyType type)
    {
        // The result is the enum's numeric value, the same numbering that the loop from 1 to 9 in
        // KTPlayer.Attack relies on.
        return (int)type;
    }

    // ------------------------------------------------------------------------

    /// <summary>
    /// The tag of a living animal of the type; Enemy.Die untags a corpse.
    /// </summary>
    public string GetEnemyTag (Constants.EnemyType type)
    {
        return type.ToString ();
    }

    // ------------------------------------------------------------------------

    public void ReduceEnemies (Enemy enemy)
    {
        // The count is passed on to the generator, which does the removal itself.
        enemyGenerator.ReduceEnemies (enemy);
    }

    // ------------------------------------------------------------------------
}
