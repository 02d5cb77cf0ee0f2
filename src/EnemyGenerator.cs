/*
 * Keeps a pool of inactive Enemy instances, built from the prefab array with one count per type,
 * and places free ones around the player. Init must run first: it creates enemyList, sums the
 * counts into maxEnemies, fills the pool and places a first batch, then repeats placement every 10
 * seconds. In battle mode it instead builds and places a single type once. Each placement draws a
 * weighted random type, finds a free instance of it and positions it relative to the player's
 * transform. Elephant and rhino spawns can become small herds, which are instantiated on demand
 * and destroyed again in ReduceEnemies.
 */
using UnityEngine;
using System.Collections.Generic;

public class EnemyGenerator : MonoBehaviour
{
    public Transform enemyPool;
    public Enemy[] enemies;
    public Enemy tigerMate;
    public Enemy babyElephant;
    public Enemy babyRhino;

    public float placementDifference;

    public int maxWarthog;
    public int maxSnake;
    public int maxScorpion;
    public int maxChicken;
    public int maxElephant;
    public int maxRhino;
    public int maxGiraffe;
    public int maxGizalle;
    public int maxTiger;

    /// <summary>
    /// Sum of all per-type counts, set in Init; also the upper bound of the random roll in
    /// GetEnemyTypeToAdd.
    /// </summary>
    int maxEnemies;
    /// <summary>
    /// Number of enemies counted as placed; PlaceEnemies adds each batch and ReduceEnemies
    /// subtracts one per removed enemy.
    /// </summary>
    int totalEnemies;
    /// <summary>
    /// Reset for each search in GetEnemyToAdd and raised on every type roll, capping how long one
    /// search may keep retrying.
    /// </summary>
    float timeElapsed;

    List <Enemy>enemyList;

    void Start ()
    {
    }
	
    // ------------------------------------------------------------------------

    void OnDestroy ()
    {
        StopGeneration ();
    }

    // ------------------------------------------------------------------------

    void GenerateAllEnemies ()
    {
        // Array index order matters: index 8 is the tiger slot Init may replace, and indices 4 and
        // 5 are the adult elephant and rhino used by herds.
        GenerateEnemies (0, maxWarthog);
        GenerateEnemies (1, maxSnake);
        GenerateEnemies (2, maxScorpion);
        GenerateEnemies (3, maxChicken);
        GenerateEnemies (4, maxElephant);
        GenerateEnemies (5, maxRhino);
        GenerateEnemies (6, maxGiraffe);
        GenerateEnemies (7, maxGizalle);
        GenerateEnemies (8, maxTiger);
    }

    // ------------------------------------------------------------------------

    void GenerateEnemies (int index, int maxCount)
    {
        for (int i = 0; i < maxCount; i++) {
            Enemy tempEnemy = Instantiate (enemies [index]) as Enemy;
            // Reset leaves the copy inactive and free, ready for GetEnemyToAdd.
            tempEnemy.Reset ();
            tempEnemy.gameObject.SetActive (false);
            enemyList.Add (tempEnemy);
            tempEnemy.transform.parent = enemyPool;
        }
    }

    // ------------------------------------------------------------------------

    Enemy GetEnemyToAdd ()
    {
        Enemy enemy = null;
        // The cap counter starts fresh for each search.
        timeElapsed = 0.0f;
        Constants.EnemyType type = GetEnemyTypeToAdd (Constants.EnemyType.kEnemyNone);
        bool keepGoing = true;

        // Scans for a free instance of the rolled type. If none exists, it rolls a different type
        // and scans again, and gives up with null once the roll returns the none type.
        do {
            for (int i = 0; i < enemyList.Count; i++) {
                if (enemyList [i].IsFree () && enemyList [i].Type == type) {
                    enemy = enemyList [i];
                    break;
                }
            }

            if (enemy != null) {
                keepGoing = false;
            }
            else {
                type = GetEnemyTypeToAdd (type);
                if (type == Constants.EnemyType.kEnemyNone) {
                    enemy = null;
                    keepGoing = false;
                }
            }
        } while (keepGoing);

        return enemy;
    }

    // ------------------------------------------------------------------------

    Constants.EnemyType GetEnemyTypeToAdd (Constants.EnemyType oldType)
    {
        Constants.EnemyType type = Constants.EnemyType.kEnemyNone;

        // The roll repeats while it matches the type that just failed, so a first roll with
        // oldType set to none always ends after one pass.
        do {
            // Random.Range on ints excludes the maximum, so rand runs from 1 to maxEnemies. The
            // bands give 1-3 warthog, 4-7 snake, 8-11 scorpion, 12-19 chicken, 20-22 elephant,
            // 23-25 rhino, 26-29 giraffe, 30-35 gazelle and 36 tiger. Earlier branches catch the
            // shared edges, so rand 7 gives a snake, and values above 36 keep the warthog default.
            int rand = UnityEngine.Random.Range (0, maxEnemies) + 1;

            type = Constants.EnemyType.kEnemyWarthog;

            if (rand <= 3) {
                type = Constants.EnemyType.kEnemyWarthog;
            }
            else if (rand <= 7 && rand >= 3) {
                type = Constants.EnemyType.kEnemySnake;
            }
            else if (rand <= 11 && rand >= 7) {
                type = Constants.EnemyType.kEnemyScorpion;
            }
            else if (rand <= 19 && rand >= 11) {
                type = Constants.EnemyType.kEnemyChicken;
            }
            else if (rand <= 22 && rand >= 19) {
                type = Constants.EnemyType.kEnemyElephant;
            }
            else if (rand <= 25 && rand >= 22) {
                type = Constants.EnemyType.kEnemyRhino;
            }
            else if (rand <= 29 && rand >= 25) {
                type = Constants.EnemyType.kEnemyGiraffe;
            }
            else if (rand <= 35 && rand >= 29) {
                type = Constants.EnemyType.kEnemyGazelle;
            }
            else if (rand <= 36 && rand >= 35) {
                type = Constants.EnemyType.kEnemyTiger;
            }

            // Time.deltaTime does not change within one frame, so this cap counts loop passes of the
            // whole search in GetEnemyToAdd. At 60 fps (about 0.0167 s per frame) it allows roughly
            // 10 tries before 0.16 s is passed.
            timeElapsed += Time.deltaTime;
            
            if (timeElapsed > 0.16f) {
                type = Constants.EnemyType.kEnemyNone;
                break;
            }
        } while (type == oldType);

        return type;
    }

    // ------------------------------------------------------------------------

    void PlaceRegularEnemies ()
    {
        PlaceEnemies (false);
    }

    // ------------------------------------------------------------------------

    void PlaceEnemies (bool areInitialOnes, int maxEnemiesToPlace = -1)
    {
        // A batch is only started while the placed count is below maxEnemies.
        if (totalEnemies < maxEnemies) {
            int enemiesToPlace = 0;
            if (maxEnemiesToPlace == -1) {
                // Random.Range(2, 5) gives 2 to 4, so a regular batch holds 3 to 5 enemies.
                enemiesToPlace = UnityEngine.Random.Range (2, 5) + 1;
            }
            else {
                enemiesToPlace = maxEnemiesToPlace;
            }
            Vector3[] dirCopy = new Vector3[enemiesToPlace];
            Vector2[] addCopy = new Vector2[enemiesToPlace];

            // The first three go behind, left and right of the player with no extra offset. The
            // fourth and fifth reuse right and left with a random shift, negated on z, and on x as
            // well for the fifth.
            dirCopy [0] = Vector3.back;
            dirCopy [1] = Vector3.left;
            dirCopy [2] = Vector3.right;
            addCopy [0] = Vector2.zero;
            addCopy [1] = Vector2.zero;
            addCopy [2] = Vector2.zero;
            
            if (enemiesToPlace > 3) {
                dirCopy [3] = Vector3.right;
                Vector2 vector = GetXAndZRandomAddValues (areInitialOnes);
                addCopy [3] = new Vector2 (vector.x, -vector.y);
            }

            if (enemiesToPlace > 4) {
                dirCopy [4] = Vector3.left;
                Vector2 vector = GetXAndZRandomAddValues (areInitialOnes);
                addCopy [4] = new Vector2 (-vector.x, -vector.y);
            }

            for (int i = 0; i < enemiesToPlace; i++) {
                if (Controller.GetGameType () == Constants.GameType.kGameTypeBattles) {
                    // In battle mode the batch takes pool entries in list order, which
                    // GenerateEnemies filled with the single battle type.
                    AddEnemy (dirCopy [i], areInitialOnes, addCopy [i], enemyList [i]);
                }
                else {
                    AddEnemy (dirCopy [i], areInitialOnes, addCopy [i], null);
                }
            }
            totalEnemies += enemiesToPlace;
        }
    }

    // ------------------------------------------------------------------------

    float GetAddValue (bool areInitialOnes)
    {
        float value = placementDifference;
        // The distance along the direction is placementDifference plus 10 to 29. Initial batches
        // take off another 10 to 29, giving placementDifference minus 19 to plus 19.
        value += UnityEngine.Random.Range (10, 30);

        if (areInitialOnes) {
            value -= UnityEngine.Random.Range (10, 30);
        }

        return value;
    }

    // ------------------------------------------------------------------------

    Vector2 GetXAndZRandomAddValues (bool areInitialOnes)
    {
        // Offsets run from 30 to 69 on each axis; initial batches subtract 30 to 49, giving -19 to
        // 39.
        int xValue = UnityEngine.Random.Range (30, 70);
        int zValue = UnityEngine.Random.Range (30, 70);

        if (areInitialOnes) {
            xValue -= UnityEngine.Random.Range (30, 50);
            zValue -= UnityEngine.Random.Range (30, 50);
        }

        return new Vector2 (xValue, zValue);
    }

    // ------------------------------------------------------------------------

    void AddEnemy (Vector3 dir, bool areInitialOnes, Vector2 addVector, Enemy enemy)
    {
        if (enemy == null) {
            enemy = GetEnemyToAdd ();
        }
        
        if (enemy != null) {
            if (enemy.type == Constants.EnemyType.kEnemyElephant &&
                babyElephant != null) {
                // Range(0, 16) gives 0 to 15, so rolls of 11 to 15, five chances in sixteen, spawn
                // a herd instead, and the picked pooled enemy stays free.
                if (UnityEngine.Random.Range(0, 16) > 10) {
                    AddSpecialEnemy (Constants.ExtraType.kExtraBabyElephant, 0, enemy.type);
                }
                else {
                    AddSingleEnemy (dir, areInitialOnes, addVector, enemy);
                }
            }
            else if (enemy.type == Constants.EnemyType.kEnemyRhino && 
                     babyRhino != null) {
                if (UnityEngine.Random.Range(0, 16) > 10) {
                    AddSpecialEnemy (Constants.ExtraType.kExtraBabyRhino, 0, enemy.type);
                }
                else {
                    AddSingleEnemy (dir, areInitialOnes, addVector, enemy);
                }
            }
            else {
                AddSingleEnemy (dir, areInitialOnes, addVector, enemy);
            }
        }
    }

    // ------------------------------------------------------------------------

    void AddSingleEnemy (Vector3 dir, bool areInitialOnes, Vector2 addVector, Enemy enemy)
    {
        // dir is in the player's local space, so Vector3.back * 40 lands 40 units behind the
        // player. The x/z shift is then added in world space, and the height is taken from the
        // player.
        Vector3 placeVector = GameController.SharedController ().player.transform.TransformPoint (dir * 
                              GetAddValue (areInitialOnes));
        placeVector.x += addVector.x;
        placeVector.z += addVector.y;
        placeVector.y = GameController.SharedController ().player.transform.position.y;

        enemy.transform.position = placeVector;
        // The object is activated before Init, which re-enables the energy bar and starts the
        // removal timer on it.
        enemy.gameObject.SetActive (true);
        enemy.Init ();
    }

    // ------------------------------------------------------------------------

    void AddSpecialEnemy (Constants.ExtraType extra, int extraCount, Constants.EnemyType parentType)
    {
        int enemyIndex = 0;
        Enemy specialEnemy = null;
        bool addExtra = false;
        
        // enemyIndex picks the adult prefab for the herd and specialEnemy picks the middle member.
        // That is a baby for the baby extras, or the adult itself for the count extra, which adds
        // a fourth adult when extraCount is above 3.
        switch (extra) {
        case Constants.ExtraType.kExtraBabyElephant: { 
            enemyIndex = 4;
            specialEnemy = babyElephant;
            break;
        }
        case Constants.ExtraType.kExtraBabyRhino: { 
            enemyIndex = 5;
            specialEnemy = babyRhino;
            break;
        }
        case Constants.ExtraType.kExtraCount: {
            if (parentType == Constants.EnemyType.kEnemyElephant) {
                enemyIndex = 4;
            }
            else if (parentType == Constants.EnemyType.kEnemyRhino) {
                enemyIndex = 5;
            }
            
            specialEnemy = enemies [enemyIndex];
            
            if (extraCount > 3) {
                addExtra = true;
            }
            break;
        }
        default:
            break;
        }
        
        // Values run from 0 to 14: below 5 the herd stands in a row behind the player, 5 to 9 to
        // its left, and 10 to 14 to its right.
        int randomPlacement = UnityEngine.Random.Range (0, 15);
        
        Vector3 firstVector = Vector3.zero;
        Vector3 secondVector = Vector3.zero;
        Vector3 thirdVector = Vector3.zero;
        Vector3 fourthVector = Vector3.zero;
        float placeFloatValue = 0.04f;
        
        if (randomPlacement < 5) {
            firstVector = new Vector3 (-placeFloatValue, 0.0f, -1.0f);
            secondVector = new Vector3 (0.0f, 0.0f, -1.0f);
            thirdVector = new Vector3 (placeFloatValue, 0.0f, -1.0f);
            fourthVector = new Vector3 (placeFloatValue * 1.5f, 0.0f, -1.0f);
        }
        else if (randomPlacement < 10) {
            firstVector = new Vector3 (-1.0f, 0.0f, -placeFloatValue);
            secondVector = new Vector3 (-1.0f, 0.0f, 0.0f);
            thirdVector = new Vector3 (-1.0f, 0.0f, placeFloatValue);
            fourthVector = new Vector3 (-1.0f, 0.0f, placeFloatValue * 1.5f);
        }
        else if (randomPlacement < 15) {
            firstVector = new Vector3 (1.0f, 0.0f, -placeFloatValue);
            secondVector = new Vector3 (1.0f, 0.0f, 0.0f);
            thirdVector = new Vector3 (1.0f, 0.0f, placeFloatValue);
            fourthVector = new Vector3 (1.0f, 0.0f, placeFloatValue * 1.5f);
        }
        
        // Herds stand 30 units further out than regular enemies. With placementDifference 50 and a
        // roll of 20, addValue is 100, so a rear row sits at local x of -4, 0, 4 and 6, 100 units
        // behind the player.
        float addValue = GetAddValue (false);
        addValue += 30.0f;
        Vector2 addVector = GetXAndZRandomAddValues (false);
        Vector3 firstPlaceVector =
                GameController.SharedController ().player.transform.TransformPoint
                (firstVector * addValue);
        Vector3 secondPlaceVector =
                GameController.SharedController ().player.transform.TransformPoint
                (secondVector * addValue);
        Vector3 thirdPlaceVector =
                GameController.SharedController ().player.transform.TransformPoint
                (thirdVector * addValue);
        Vector3 fourthPlaceVector =
                GameController.SharedController ().player.transform.TransformPoint
                (fourthVector * addValue);
        
        // One shared world offset moves the whole herd together.
        firstPlaceVector.x += addVector.x;
        firstPlaceVector.z += addVector.y;
        secondPlaceVector.x += addVector.x;
        secondPlaceVector.z += addVector.y;
        thirdPlaceVector.x += addVector.x;
        thirdPlaceVector.z += addVector.y;
        fourthPlaceVector.x += addVector.x;
        fourthPlaceVector.z += addVector.y;
        
        AddSpecialEnemy (enemies [enemyIndex], firstPlaceVector);
        AddSpecialEnemy (specialEnemy, secondPlaceVector);
        AddSpecialEnemy (enemies [enemyIndex], thirdPlaceVector);
        
        if (addExtra) {
            AddSpecialEnemy (enemies [enemyIndex], fourthPlaceVector);
        }
    }

    // ------------------------------------------------------------------------

    void AddSpecialEnemy (Enemy prefab, Vector3 pos)
    {
        // Herd members are new instances, not pool entries; they join enemyList so that
        // ReduceEnemies can find and destroy them.
        Enemy enemy = Instantiate (prefab) as Enemy;
        // Reset leaves the object inactive, so it is positioned first, then activated and
        // initialised.
        enemy.Reset ();
        enemy.transform.position = pos;
        enemy.gameObject.SetActive (true);
        enemyList.Add (enemy);
        enemy.transform.parent = enemyPool;
        enemy.Init ();
    }

    // ------------------------------------------------------------------------
    // Methods
    // ------------------------------------------------------------------------

    public void Init (Constants.ExtraType extra, int extraCount,
                      Constants.EnemyType parentType)
    {
        // Moves the pool out from under this generator's hierarchy to the parent of the root.
        enemyPool.transform.parent = transform.root.parent;

        maxEnemies = maxWarthog + maxSnake + maxScorpion + maxChicken + maxElephant +
            maxRhino + maxGiraffe + maxGizalle + maxTiger;
        totalEnemies = 0;

        enemyList = new List <Enemy> ();

        if (Controller.GetGameType () != Constants.GameType.kGameTypeBattles) {
            if (extra == Constants.ExtraType.kExtraTiger) {
                // Swapping the tiger prefab before GenerateAllEnemies makes every pooled tiger a
                // tigerMate copy.
                enemies [8] = tigerMate;
            }
            else if (extra == Constants.ExtraType.kExtraBabyElephant ||
                     extra == Constants.ExtraType.kExtraCount ||
                     extra == Constants.ExtraType.kExtraBabyRhino) {
                // The herd extra is placed before the pool is built.
                AddSpecialEnemy (extra, extraCount, parentType);
            }

            GenerateAllEnemies ();
            PlaceEnemies (true);
            // After the initial batch, a regular batch is attempted every 10 seconds until
            // StopGeneration cancels it.
            InvokeRepeating ("PlaceRegularEnemies", 10.0f, 10.0f);
        }
        else {
            // Battle enemies are placed 20 units closer.
            placementDifference -= 20.0f;
            Constants.EnemyType type = Controller.GetBattleType ();
            int index = 0;

            // Types not listed here, such as chicken, giraffe and gazelle, fall back to index 0.
            switch (type) {
            case Constants.EnemyType.kEnemyWarthog: {
                index = 0;
                break;
            }
            case Constants.EnemyType.kEnemySnake: {
                index = 1;
                break;
            }
            case Constants.EnemyType.kEnemyScorpion: {
                index = 2;
                break;
            }
            case Constants.EnemyType.kEnemyElephant: {
                index = 4;
                break;
            }
            case Constants.EnemyType.kEnemyRhino: {
                index = 5;
                break;
            }
            case Constants.EnemyType.kEnemyTiger: {
                index = 8;
                break;
            }
            default:
                break;
            }
            GenerateEnemies (index, Controller.battleEnemyCount);
            // Battle mode places one batch of the whole battle count and schedules no repeats.
            PlaceEnemies (true, Controller.battleEnemyCount);
        }
    }

    // ------------------------------------------------------------------------

    public void ReduceEnemies (Enemy enemy)
    {
        // Regular enemies go back to the pool. Herd extras are removed from the list and their
        // GameObject is destroyed.
        totalEnemies--;
        
        // Reset deactivates the enemy and marks it free, so GetEnemyToAdd can pick it again.
        if (enemy.extra == Constants.ExtraType.kExtraNone) {
            enemy.Reset ();
        }
        else if (enemyList.Contains (enemy)) {
            enemyList.Remove (enemy);
            Destroy (enemy.gameObject);
        }
    }

    // ------------------------------------------------------------------------

    public void StopGeneration ()
    {
        // Stops the repeating PlaceRegularEnemies call; OnDestroy calls this too.
        CancelInvoke ();
    }

    // ------------------------------------------------------------------------
}
