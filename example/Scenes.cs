// The scenes, as their scene files would hold them: the objects of the menu and of the game, wired
// as the inspector would. Art is a blank placeholder: boxes, empty sprites, clips that only have a
// length, effects that are empty objects.
using System;
using UnityEngine;

public static class Scenes
{
    /// <summary>
    /// Each name here must match a string passed to Application.LoadLevel: Program loads "Menu"
    /// first, and GameController loads "Menu" or "Game". Program.Start calls this before any load.
    /// </summary>
    public static void Register ()
    {
        FrameLoop.RegisterScene ("Menu", BuildMenu);
        FrameLoop.RegisterScene ("Game", BuildGame);
    }

    /// <summary>
    /// A null parent makes the object a root. An object built inactive stays out of
    /// FindObjectsOfType, so Program.Screen does not show it and Program.Click cannot click it
    /// until code calls SetActive (true).
    /// </summary>
    static GameObject Node (string name, Transform parent, bool active = true)
    {
        GameObject g = new GameObject (name);
        g.transform.parent = parent;
        g.SetActive (active);
        return g;
    }

    /// <summary>
    /// Labels start with the given text, or with none. The Menu and GameController scripts fill in
    /// the changing values later.
    /// </summary>
    static UILabel Label (string name, Transform parent, string text = "")
    {
        UILabel label = Node (name, parent).AddComponent<UILabel> ();
        label.text = text;
        return label;
    }

    /// <summary>
    /// The name doubles as the command that Program.Click matches, so a button is reachable only
    /// under the name given here.
    /// </summary>
    static UIButton Button (string name, Transform parent, Action onClick)
    {
        UIButton button = Node (name, parent).AddComponent<UIButton> ();
        button.onClick = onClick;
        return button;
    }

    /// <summary>
    /// Builds the menu: the Menu script and its click handler share one object, and every button's
    /// onClick is bound to that handler instance. Only the main panel starts active; each submenu
    /// and the popup is built hidden.
    /// </summary>
    static void BuildMenu ()
    {
        // The UI and the Menu object are separate roots; all labels and panels hang under "UI
        // Root".
        Transform ui = Node ("UI Root", null).transform;
        Menu menu = Node ("Menu", null).AddComponent<Menu> ();
        MenuClickHandler handler = menu.gameObject.AddComponent<MenuClickHandler> ();
        handler.menu = menu;
        menu.coinsLabel = Label ("CoinsLabel", ui);

        menu.mainPanel = Node ("MainPanel", ui);
        Transform main = menu.mainPanel.transform;
        Button ("WildPlayButton", main, handler.WildPlayClicked);
        Button ("AdventuresButton", main, handler.AdventuresClicked);
        Button ("UpgradesButton", main, handler.UpgradesClicked);
        Button ("KillsButton", main, handler.KillsClicked);
        Button ("BattlesButton", main, handler.BattlesClicked);
        Button ("RewardedVideoButton", main, handler.ShowRewardedVideo);

        menu.adventuresMenu = Node ("AdventuresMenu", ui, false);
        Transform adventures = menu.adventuresMenu.transform;
        // MenuClickHandler reads the level from the name: 13 characters for 1 to 9, 14 for 10 to 12.
        menu.levelButtons = new UIButton[Controller.maxAdventures];
        // The buttons run from LevelButton_1 up to the number Controller.maxAdventures gives, and
        // all of them call the same handler method.
        for (int i = 0; i < menu.levelButtons.Length; i++)
            menu.levelButtons[i] = Button ("LevelButton_" + (i + 1), adventures, handler.LevelButtonClicked);
        Button ("AdventuresBackButton", adventures, handler.AdventuresBackClicked);

        menu.upgradesMenu = Node ("UpgradesMenu", ui, false);
        Transform upgrades = menu.upgradesMenu.transform;
        menu.strengthPointsLabel = Label ("StrengthPointsLabel", upgrades);
        menu.strengthPriceLabel = Label ("StrengthPriceLabel", upgrades);
        Button ("StrengthUpgradeButton", upgrades, handler.StrengthUpgradeClicked);
        menu.speedPointsLabel = Label ("SpeedPointsLabel", upgrades);
        menu.speedPriceLabel = Label ("SpeedPriceLabel", upgrades);
        Button ("SpeedUpgradeButton", upgrades, handler.SpeedUpgradeClicked);
        menu.staminaPointsLabel = Label ("StaminaPointsLabel", upgrades);
        menu.staminaPriceLabel = Label ("StaminaPriceLabel", upgrades);
        Button ("StaminaUpgradeButton", upgrades, handler.StaminaUpgradeClicked);
        Button ("UpgradesBackButton", upgrades, handler.UpgradesBackClicked);
        // The popup starts hidden and has its fixed text from the start.
        menu.upgradesPopup = Node ("UpgradesPopup", ui, false);
        Label ("UpgradesPopupLabel", menu.upgradesPopup.transform, "Not enough coins");
        Button ("UpgradesPopupButton", menu.upgradesPopup.transform, handler.UpgradesPopupClicked);

        menu.killsMenu = Node ("KillsMenu", ui, false);
        Transform kills = menu.killsMenu.transform;
        menu.killsLabels = new UILabel[9];
        // Enum values 1 to 9 give the nine animal types. The name drops the six-character prefix,
        // so kEnemySnake becomes "SnakeKillsLabel".
        for (int i = 0; i < 9; i++)
            menu.killsLabels[i] = Label (((Constants.EnemyType)(i + 1)).ToString ().Substring (6) + "KillsLabel", kills);
        menu.totalKillsLabel = Label ("TotalKillsLabel", kills);
        menu.totalCoinsLabel = Label ("TotalCoinsLabel", kills);
        Button ("KillsBackButton", kills, handler.KillsBackClicked);

        menu.battlesMenu = Node ("BattlesMenu", ui, false);
        Action[] battles = { handler.Battle1Clicked, handler.Battle2Clicked, handler.Battle3Clicked,
                             handler.Battle4Clicked, handler.Battle5Clicked, handler.Battle6Clicked };
        // The handler at index i goes to "Battle" + (i + 1) + "Button", so Battle1Button calls
        // Battle1Clicked and so on up to the sixth.
        for (int i = 0; i < battles.Length; i++) Button ("Battle" + (i + 1) + "Button", menu.battlesMenu.transform, battles[i]);
        Button ("BattlesBackButton", menu.battlesMenu.transform, handler.BattlesBackClicked);
    }

    /// <summary>
    /// Builds the game scene: a ground box, the player, a camera set up for its intro flight, rain,
    /// the enemy generator with one inactive prefab for each animal and its variants, and the HUD
    /// with its hidden panels.
    /// </summary>
    static void BuildGame ()
    {
        GameController game = Node ("GameController", null).AddComponent<GameController> ();
        GameplayClickHandler handler = game.gameObject.AddComponent<GameplayClickHandler> ();
        // These bounds fit the terrain below: a box 1000 wide centred at 500 spans 0 to 1000 on X
        // and Z.
        game.maxTerrainXPos = 1000;
        game.maxTerrainZPos = 1000;

        GameObject terrain = Node ("Terrain", null);
        terrain.tag = "Terrain";
        // A box 1 high centred at y -0.5 has its top face at y 0, where the player stands.
        terrain.transform.position = new Vector3 (500, -0.5f, 500);
        terrain.AddComponent<Collider> ().size = new Vector3 (1000, 1, 1000);

        GameObject player = Node ("Player", null);
        player.tag = "Player";
        player.transform.position = new Vector3 (500, 0, 500);
        Collider body = player.AddComponent<Collider> ();
        // A centre of 1 with a height of 2 spans the body from the feet at 0 up to 2.
        body.center = new Vector3 (0, 1, 0);
        body.size = new Vector3 (1, 2, 1);
        game.player = player.AddComponent<KTPlayer> ();

        GameObject camera = Node ("Main Camera", null);
        camera.tag = "MainCamera";
        // The camera starts 30 m up and 30 m behind the player at z 500. The intro ends 5 m up and
        // 10 m behind, the same as KTCamera's backHeight and backDistance. 26.6 degrees is close
        // to the pitch atan (5 / 10) that points down at the player.
        camera.transform.position = new Vector3 (500, 30, 470);
        camera.transform.eulerAngles = new Vector3 (60, 0, 0);
        camera.AddComponent<Camera> ();
        CameraMove intro = camera.AddComponent<CameraMove> ();
        intro.targetPos = new Vector3 (500, 5, 490);
        intro.targetAngles = new Vector3 (26.6f, 0, 0);
        SmoothFollow follow = camera.AddComponent<SmoothFollow> ();
        // SmoothFollow is built disabled but already aimed at the player; KTCamera sets its
        // distance and height once CameraMove reports the intro done.
        follow.enabled = false;
        follow.target = player.transform;
        camera.AddComponent<KTCamera> ();

        EffectsHandler effects = Node ("Effects", null).AddComponent<EffectsHandler> ();
        // Both rain objects start inactive, and Program.Screen lists whichever of them is active
        // as falling.
        effects.rainEffects = new[] { Node ("Rain", effects.transform, false), Node ("HeavyRain", effects.transform, false) };

        EnemyGenerator generator = Node ("EnemyGenerator", null).AddComponent<EnemyGenerator> ();
        game.enemyGenerator = generator;
        generator.enemyPool = Node ("EnemyPool", generator.transform).transform;
        generator.placementDifference = 40;
        // The counts fill the bands of EnemyGenerator.GetEnemyTypeToAdd: they add up to 36.
        generator.maxWarthog = 3;
        generator.maxSnake = 4;
        generator.maxScorpion = 4;
        generator.maxChicken = 8;
        generator.maxElephant = 3;
        generator.maxRhino = 3;
        generator.maxGiraffe = 4;
        generator.maxGizalle = 6;
        generator.maxTiger = 1;
        // An inactive holder, as prefabs are assets outside the scene: they get no messages.
        Transform prefabs = Node ("Prefabs", null, false).transform;
        // The order matches the max counts above, from warthog to tiger. The arguments after the
        // size are canAttack, health, damage, reward and hasDeathClip. For example, the snake can
        // attack, has 40 health, deals 8 damage, pays 40 and has no death clip. The chicken,
        // giraffe and gazelle deal 0 damage.
        generator.enemies = new[] {
            Animal (prefabs, Constants.EnemyType.kEnemyWarthog, Constants.ExtraType.kExtraNone, new Vector3 (0.8f, 0.8f, 1.6f), true, 80, 10, 60, true),
            Animal (prefabs, Constants.EnemyType.kEnemySnake, Constants.ExtraType.kExtraNone, new Vector3 (0.4f, 0.3f, 1.8f), true, 40, 8, 40, false),
            Animal (prefabs, Constants.EnemyType.kEnemyScorpion, Constants.ExtraType.kExtraNone, new Vector3 (0.5f, 0.3f, 0.6f), true, 40, 8, 40, false),
            Animal (prefabs, Constants.EnemyType.kEnemyChicken, Constants.ExtraType.kExtraNone, new Vector3 (0.4f, 0.5f, 0.4f), false, 20, 0, 20, false),
            Animal (prefabs, Constants.EnemyType.kEnemyElephant, Constants.ExtraType.kExtraNone, new Vector3 (2.5f, 3.5f, 4.5f), true, 200, 20, 150, true),
            Animal (prefabs, Constants.EnemyType.kEnemyRhino, Constants.ExtraType.kExtraNone, new Vector3 (1.8f, 2, 3.5f), true, 160, 20, 120, true),
            Animal (prefabs, Constants.EnemyType.kEnemyGiraffe, Constants.ExtraType.kExtraNone, new Vector3 (1.5f, 5, 2.5f), false, 120, 0, 100, true),
            Animal (prefabs, Constants.EnemyType.kEnemyGazelle, Constants.ExtraType.kExtraNone, new Vector3 (0.6f, 1.2f, 1.2f), false, 60, 0, 60, true),
            Animal (prefabs, Constants.EnemyType.kEnemyTiger, Constants.ExtraType.kExtraNone, new Vector3 (1, 1.1f, 2.4f), true, 120, 24, 150, true),
        };
        // The variants share their base type and differ only in extra, which Program.Screen prints
        // in brackets; the tiger's mate shows as "Tiger (Tiger)". Node names come from the type
        // alone, so a variant's object has the same name as its base animal.
        generator.tigerMate = Animal (prefabs, Constants.EnemyType.kEnemyTiger, Constants.ExtraType.kExtraTiger, new Vector3 (1, 1.1f, 2.4f), true, 120, 24, 150, true);
        generator.babyElephant = Animal (prefabs, Constants.EnemyType.kEnemyElephant, Constants.ExtraType.kExtraBabyElephant, new Vector3 (1.2f, 1.6f, 2), false, 60, 0, 80, true);
        generator.babyRhino = Animal (prefabs, Constants.EnemyType.kEnemyRhino, Constants.ExtraType.kExtraBabyRhino, new Vector3 (1, 1, 1.6f), false, 60, 0, 80, true);

        // The game scene has its own UI root; the menu's objects are not part of this scene.
        Transform ui = Node ("UI Root", null).transform;
        game.timeLabel = Label ("TimeLabel", ui);
        game.healthLabel = Label ("HealthLabel", ui);
        game.coinsLabel = Label ("CoinsLabel", ui);
        Button ("AttackButton", ui, handler.AttackClicked);
        Button ("PauseButton", ui, handler.PauseClicked);
        Button ("CameraButton", ui, handler.CameraClicked);

        // The pause panel starts hidden, and GameController.PauseGame shows it or hides it.
        game.pausePanel = Node ("PausePanel", ui, false);
        Button ("ResumeButton", game.pausePanel.transform, handler.ResumeClicked);
        // Both panels get buttons with the same names. Hidden objects are not found, so
        // Program.Click reaches only the buttons under whichever panel is active.
        EndButtons (game.pausePanel.transform, handler);
        game.gameOverPanel = Node ("GameOverPanel", ui, false);
        game.gameOverLabel = Label ("GameOverLabel", game.gameOverPanel.transform);
        EndButtons (game.gameOverPanel.transform, handler);

        // The adventure panel starts hidden, and GameController.AdventuresPlayClicked hides it
        // again when an adventure starts.
        AdventuresPanel panel = Node ("AdventuresPanel", ui, false).AddComponent<AdventuresPanel> ();
        Transform adventure = panel.transform;
        game.adventuresPanel = panel;
        panel.titleLabel = Label ("TitleLabel", adventure);
        panel.headingLabel = Label ("HeadingLabel", adventure);
        panel.descriptionLabel = Label ("DescriptionLabel", adventure);
        // All three stars use the same sprite name, "Star".
        panel.stars = new UISprite[3];
        for (int i = 0; i < panel.stars.Length; i++) {
            panel.stars[i] = Node ("Star" + (i + 1), adventure).AddComponent<UISprite> ();
            panel.stars[i].spriteName = "Star";
        }
        // These buttons are stored on the panel and can also be clicked by name, through the same
        // handlers the end panels use.
        panel.playButton = Button ("PlayButton", adventure, handler.AdventuresPlayClicked);
        panel.homeButton = Button ("HomeButton", adventure, handler.HomeClicked);
        panel.restartButton = Button ("RestartButton", adventure, handler.RestartClicked);
    }

    /// <summary>
    /// Adds the three buttons that the pause panel and the game-over panel share.
    /// </summary>
    static void EndButtons (Transform panel, GameplayClickHandler handler)
    {
        Button ("HomeButton", panel, handler.HomeClicked);
        Button ("RestartButton", panel, handler.RestartClicked);
        Button ("UpgradesButton", panel, handler.UpgradesClicked);
    }

    /// <summary>An animal's prefab: a box body that a rigidbody moves, a model with its clips, an energy bar, the probe's end, effects and sounds.</summary>
    static Enemy Animal (Transform prefabs, Constants.EnemyType type, Constants.ExtraType extra, Vector3 size,
                         bool canAttack, int health, int damage, int reward, bool hasDeathClip)
    {
        // The object is named after the type without its six-character prefix, so kEnemyWarthog
        // gives "Warthog".
        GameObject g = Node (type.ToString ().Substring (6), prefabs);
        Collider body = g.AddComponent<Collider> ();
        // With the centre at half the height, the bottom of the box sits at the animal's origin;
        // the elephant, 3.5 high, gets a centre at 1.75.
        body.center = new Vector3 (0, size.y / 2, 0);
        body.size = size;
        // Drag stands for the ground's friction, which stops an animal that stops running.
        g.AddComponent<Rigidbody> ().drag = 5;
        Enemy enemy = g.AddComponent<Enemy> ();
        enemy.type = type;
        enemy.extra = extra;
        enemy.canAttack = canAttack;
        // Only animals under 1 m high count as small: the warthog at 0.8, the snake at 0.3, the
        // scorpion at 0.3 and the chicken at 0.5.
        enemy.isSmall = size.y < 1;
        enemy.maxHealth = health;
        enemy.damageValue = damage;
        enemy.rewardValue = reward;
        // Animals that can attack get 270 and the others get 360.
        enemy.speed = canAttack ? 270 : 360;
        enemy.runAnimSpeed = 1;
        // The check distance grows with the body length: 3 + 4.5 / 2 = 5.25 for the elephant and 3
        // + 0.4 / 2 = 3.2 for the chicken.
        enemy.distanceCheckValue = 3 + size.z / 2;
        // These names must match the clip names added to the Animation below.
        enemy.idleAnimName = new[] { "idle", "idle2" };
        enemy.runningAnimName = "run";
        enemy.attackAnimName = "attack";
        // Animals without a death clip get an empty name: the snake, the scorpion and the chicken.
        enemy.deathAnimName = hasDeathClip ? "die" : "";

        enemy.model = Node ("Model", g.transform);
        Animation animation = enemy.model.AddComponent<Animation> ();
        // The clips carry only a length, which is all that playing them here needs.
        animation.AddClip (new AnimationClip { length = 2 }, "idle");
        animation.AddClip (new AnimationClip { length = 1.5f }, "idle2");
        animation.AddClip (new AnimationClip { length = 0.8f }, "run");
        animation.AddClip (new AnimationClip { length = 1.2f }, "attack");
        if (hasDeathClip) animation.AddClip (new AnimationClip { length = 1.5f }, "die");
        enemy.model.AddComponent<Renderer> ();
        // EnemyRenderer is given its Enemy directly, because it sits on the child model and not on
        // the animal's own object.
        enemy.model.AddComponent<EnemyRenderer> ().parent = enemy;

        GameObject bar = Node ("EnergyBar", g.transform);
        // The bar floats 0.5 m above the top of the body.
        bar.transform.localPosition = new Vector3 (0, size.y + 0.5f, 0);
        enemy.energyBar = bar.AddComponent<EnergyBar> ();
        bar.AddComponent<EnergyBarToolkit.FilledRenderer3D> ();
        enemy.lineCastEnd = Node ("LineCastEnd", g.transform).transform;
        // The probe's end sits at half height, 3 m past the front face; for the warthog, 1.6 m
        // long, that is z = 0.8 + 3 = 3.8.
        enemy.lineCastEnd.localPosition = new Vector3 (0, size.y / 2, size.z / 2 + 3);
        // Both effects start inactive. KTPlayer.Attack switches the blood on and starts StopBlood,
        // and Program.Screen adds ", blood" while it is active.
        enemy.bloodEffect = Node ("BloodEffect", g.transform, false);
        enemy.dieEffect = Node ("DieEffect", g.transform, false);
        // The two sources sit on the same object, one for death sounds and one for attack sounds.
        enemy.deathSource = g.AddComponent<AudioSource> ();
        enemy.attackSource = g.AddComponent<AudioSource> ();
        return enemy;
    }
}
