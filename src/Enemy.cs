/*
 * Drives one pooled animal enemy through a state machine. Reset returns it to the free pool and
 * deactivates it, Init makes it idle and starts removal checks, and Provoked sets it running.
 * While the enemy is in those states, Update, FixedUpdate and the collision callbacks steer it,
 * attack, turn away from obstacles and pull it down when it falls. Damage arrives through
 * ApplyDamage, which updates the energy bar and calls Die and the kill stats once health reaches
 * zero. Idle animations chain through delayed Invoke calls that only continue while the enemy is
 * free or idle. Reset must run before Init, because Init and the movement code use the transform,
 * rigidbody and player references that Reset caches.
 */
using UnityEngine;
using System.Collections;

public class Enemy : MonoBehaviour
{
    public Transform lineCastEnd;
    public GameObject model;
    public Constants.EnemyType type;
    public Constants.ExtraType extra;
    public EnergyBar energyBar;
    public GameObject bloodEffect;
    public GameObject dieEffect;
    public LayerMask linecastTargetLayer;
    public bool canAttack;
    public bool isSmall;
    public int maxHealth = 80;
    public int damageValue;
    public int rewardValue = 60;
    public int speed;
    public int smallColliderMultiplier = 1;
    public float runAnimSpeed;
    public float attackAnimSpeed = 1.0f;
    public float distanceCheckValue = 10.0f;
    public string[] idleAnimName;
    public string deathAnimName;
    public string runningAnimName;
    public string attackAnimName;
    public AudioSource deathSource;
    public AudioSource attackSource;
    /// <summary>
    /// Behaviour state shared by every method: Reset sets it to free, Init to idle, Provoked to
    /// running, and only Die sets it to dead.
    /// </summary>
    Constants.EnemyState state;
    int typeNumber;
    int health;
    /// <summary>
    /// Seconds since the last Terrain contact; DoPhysics forces a downward velocity once this
    /// passes 0.5.
    /// </summary>
    float inAirTime;
    bool isGrounded;
    /// <summary>
    /// Set true by Init and BecomeSafe; CheckForRemoval skips its distance test while it is true.
    /// </summary>
    bool isSafe;
    Rigidbody myRigidbody;
    Transform myTransform;
    Transform playerTransform;
    Vector3 targetDir;

    // ------------------------------------------------------------------------

    void Start ()
    {
        // Init reads myTransform, so Reset must already have run on this instance before its first
        // frame.
        Init ();
    }
	
    // ------------------------------------------------------------------------

    public bool IsSafe
    {
        get { return isSafe; }
        set { isSafe = value; }
    }

    // ------------------------------------------------------------------------

    public Constants.EnemyType Type
    {
        get { return type; }
    }

    // ------------------------------------------------------------------------

    void OnDestroy ()
    {
        // CancelInvoke with no arguments stops every pending Invoke on this component, including
        // the idle chain, the attack ticks and the removal checks.
        CancelInvoke ();
    }

    // ------------------------------------------------------------------------

    void OnCollisionEnter (Collision other)
    {
        if (other.gameObject.CompareTag ("Terrain")) {
            // Landing zeroes the air timer, which ends the fall correction in DoPhysics.
            isGrounded = true;
            inAirTime = 0.0f;
        }
    }

    // ------------------------------------------------------------------------

    void OnCollisionExit (Collision other)
    {
        if (other.gameObject.CompareTag ("Terrain")) {
            isGrounded = false;
        }
    }

    // ------------------------------------------------------------------------

    void Update ()
    {
        // Steering and attack checks run only while the enemy is moving or attacking, but air time
        // and slope alignment run in every state, idle and dead included.
        if (state == Constants.EnemyState.kEnemyRunning ||
            state == Constants.EnemyState.kEnemyChangingDirection ||
            state == Constants.EnemyState.kEnemyAttacking) {
            if (state == Constants.EnemyState.kEnemyAttacking ||
                state == Constants.EnemyState.kEnemyRunning) {
                if (canAttack) {
                    CheckForAttack ();
                }
            }
            // Obstacle checks are skipped while attacking and while the game controller reports
            // that interaction is off.
            if (state != Constants.EnemyState.kEnemyAttacking && 
                GameController.SharedController ().CanInteract) {
                CheckInFront ();
            }
        }
        UpdateAirTime ();
        RotateOnSlope ();
    }

    // ------------------------------------------------------------------------

    void FixedUpdate ()
    {
        DoPhysics ();
    }

    // ------------------------------------------------------------------------

    void CheckForAttack ()
    {
        // With the default distanceCheckValue of 10, the enemy starts attacking within 10 units
        // and this method only ends the attack at 20 or more. Between those distances it stays
        // attacking until a damage tick finds it out of range.
        float distance = Vector3.Distance (myTransform.position, playerTransform.position);

        if (distance <= distanceCheckValue) {
            if (state != Constants.EnemyState.kEnemyAttacking) {
                state = Constants.EnemyState.kEnemyAttacking;
                model.animation [attackAnimName].speed = attackAnimSpeed;
                 
                CancelInvoke ("ContinueIdleAnimation");
                model.animation.CrossFade (attackAnimName);
                // Clearing any earlier repeat keeps at most one damage timer alive.
                CancelInvoke ("DecreasePlayerHealth");
                
                float invokeTime = model.animation.GetClip (attackAnimName).length;
                // Damage ticks fire twice per clip length: for a 1.2 s attack clip, the first tick
                // comes at 0.6 s and then every 0.6 s.
                InvokeRepeating ("DecreasePlayerHealth", invokeTime / 2.0f, invokeTime / 2.0f);
                
                if (attackSource) {
                    attackSource.Play ();
                }
            }
            
            // Turns toward the player while in range; Slerp with Time.deltaTime * 2 covers about
            // 3% of the remaining angle per frame at 60 fps.
            targetDir = Vector3.Normalize (playerTransform.position - myTransform.position);
            myTransform.forward = Vector3.Slerp (myTransform.forward, targetDir, Time.deltaTime * 2.0f);
        } else if (state == Constants.EnemyState.kEnemyAttacking &&
                   distance >= (distanceCheckValue * 2)) {
            CancelInvoke ("DecreasePlayerHealth");
            BecomeSafe ();
        }
    }

    // ------------------------------------------------------------------------

    void DecreasePlayerHealth ()
    {
        float distance = Vector3.Distance (myTransform.position, playerTransform.position);
        KTPlayer ktPlayer = playerTransform.GetComponent <KTPlayer> ();

        if (state == Constants.EnemyState.kEnemyAttacking && 
            ktPlayer.CanTakeDamage () &&
            distance <= distanceCheckValue) {
            // Each tick applies half of damageValue using integer division, so a damageValue of 25
            // deals 12 per tick.
            GameController.SharedController ().ApplyPlayerDamage (damageValue / 2);
            ktPlayer.TakeDamage ();
        }
        else {
            // A failed tick ends the repeat and drops the enemy to idle.
            CancelInvoke ("DecreasePlayerHealth");
            BecomeSafe ();
        }
    }

    // ------------------------------------------------------------------------

    void CheckInFront ()
    {
        RaycastHit lineCastHit;
        float yCalc = 0.0f;

        // For small enemies the linecast starts half a vertical extent above the collider centre,
        // scaled by smallColliderMultiplier; for others it starts half an extent below. With
        // extents.y of 2 that is 1 unit up or 1 unit down.
        if (isSmall) {
            yCalc = collider.bounds.extents.y / 2.0f * smallColliderMultiplier;
        }
        else {
            yCalc = -(collider.bounds.extents.y / 2.0f);
        }

        // Reset moved lineCastEnd to this same height, so the probe runs level from the body
        // towards lineCastEnd.
        bool didHitSomething = Physics.Linecast (
                new Vector3 (collider.bounds.center.x, collider.bounds.center.y + yCalc, collider.bounds.center.z),
                lineCastEnd.position, out lineCastHit);
        
        if (didHitSomething) {
            if (lineCastHit.transform.CompareTag ("Player") || 
                lineCastHit.transform.GetComponent <Enemy> () ||
                lineCastHit.transform.CompareTag ("Terrain")) {
                // Hits on this enemy's own object are ignored; a hit on the player, another enemy
                // or terrain makes it turn.
                if (lineCastHit.transform.gameObject != gameObject) {
                    if (state != Constants.EnemyState.kEnemyChangingDirection) {
                        state = Constants.EnemyState.kEnemyChangingDirection;
                    }
                    // Turns at 1000 degrees per second around the up axis, about 17 degrees a
                    // frame at 60 fps, until the line is clear.
                    myTransform.Rotate (Vector3.up * Time.deltaTime * 1000.0f);
                }
            }
        } else if (state == Constants.EnemyState.kEnemyChangingDirection) {
            // A clear line returns a turning enemy to running, which re-enables its steering in
            // DoPhysics.
            state = Constants.EnemyState.kEnemyRunning;
        }
    }

    // ------------------------------------------------------------------------

    void CheckForRemoval ()
    {
        // Enemies that can attack become safe beyond 30 units and others beyond 100; this check
        // runs on the Init timer every 2 or 5 seconds.
        if (!isSafe) {
            float distance = Vector3.Distance (myTransform.position, playerTransform.position);
            float maxSafeDistance = 100.0f;

            if (canAttack) {
                maxSafeDistance = 30.0f;
            }

            if (distance > maxSafeDistance) {
                BecomeSafe ();
            }
        }

        // Passing the terrain's maximum x or z kills the enemy without sound and without
        // UpdateStats, so no reward is given.
        if (myTransform.position.x > GameController.SharedController ().maxTerrainXPos ||
            myTransform.position.z > GameController.SharedController ().maxTerrainZPos) {
            Die (false);
        }
    }

    // ------------------------------------------------------------------------

    void UpdateAirTime ()
    {
        if (!isGrounded) {
            inAirTime += Time.deltaTime;
        }
    }

    // ------------------------------------------------------------------------

    bool isPlayerOnLeft ()
    {
        // A negative x in the enemy's local space means the player is on its left side.
        if (myTransform.InverseTransformPoint (playerTransform.position).x < 0.0f) {
            return true;
        }
        return false;
    }

    // ------------------------------------------------------------------------

    void CalculateInitialDirection ()
    {
        // Enemies that can attack keep their own facing as the start direction, which DoPhysics
        // then replaces with the direction to the player; others take the player's facing.
        if (canAttack) {
            targetDir = myTransform.forward;
        }
        else {
            targetDir = playerTransform.forward;
        }
    }

    // ------------------------------------------------------------------------

    void CalculateMoveDirection ()
    {
        // Steering only changes when the normalized offset from the player has a vertical part
        // beyond 0.02, that is, when the two stand at different heights; otherwise targetDir keeps
        // its earlier value.
        Vector3 dir = myTransform.position - playerTransform.position;
        dir.Normalize ();

        Vector3 localDir = myTransform.InverseTransformDirection (myTransform.forward);

        if (dir.y > 0.02f || dir.y < -0.02f) {
            if (isPlayerOnLeft ()) {
                // localDir is the forward axis in local space, about (0,0,1). The target is
                // therefore forward with a 0.4 side step, roughly 22 degrees off, turned away from
                // the side the player is on.
                targetDir = myTransform.TransformDirection (new Vector3 (0.4f, localDir.y, localDir.z));
            }
            else {
                targetDir = myTransform.TransformDirection (new Vector3 (-0.4f, localDir.y, localDir.z));
            }
        }
    }

    // ------------------------------------------------------------------------

    void DoPhysics ()
    {
        // Idle enemies only get the fall correction below; running ones are also steered and
        // pushed.
        if (state == Constants.EnemyState.kEnemyRunning ||
            state == Constants.EnemyState.kEnemyIdle) {
            if (state == Constants.EnemyState.kEnemyRunning) {
                if (canAttack) {
                    targetDir = Vector3.Normalize (playerTransform.position - myTransform.position);
                    targetDir.y = 0.0f;
                }
                else {
                    CalculateMoveDirection ();
                }
                myTransform.forward = Vector3.Slerp (myTransform.forward, targetDir, Time.deltaTime * 2.0f);
                // In FixedUpdate Time.deltaTime is the fixed step, so a speed of 300 with a 0.02 s
                // step gives 6 units per second.
                myRigidbody.velocity = myTransform.forward * speed * Time.deltaTime;
            }
            
            // After half a second off the ground, the vertical velocity becomes the negated size
            // of the z velocity, so z = 6 gives y = -6. Enemies that are not running are dropped
            // straight down at 50 units per second.
            if (inAirTime > 0.5f) {
                float yVelocity = myRigidbody.velocity.z * 1.0f;
                if (yVelocity > 0.0f) {
                    yVelocity *= -1.0f;
                }
                
                Vector3 tempVelocity = new Vector3 (myRigidbody.velocity.x, yVelocity, 
                                                    myRigidbody.velocity.z);
                if (state != Constants.EnemyState.kEnemyRunning) {
                    tempVelocity = new Vector3 (0.0f, -50.0f, 0.0f);
                }
                myRigidbody.velocity = tempVelocity;
            }
        }
    }

    // ------------------------------------------------------------------------

    void RotateOnSlope ()
    {
        RaycastHit terrainCast;
        Ray terrainRay = new Ray (collider.bounds.center, Vector3.down);
        // The ray reaches twice the vertical extent from the collider centre, one extent below the
        // bottom, so no tilt is applied once the enemy is higher than that above ground.
        if (Physics.Raycast (terrainRay, out terrainCast, collider.bounds.extents.y * 2.0f)) {
            Quaternion calcRotation = Quaternion.FromToRotation (myTransform.up, terrainCast.normal) * myTransform.rotation;
            // Only pitch and yaw follow the ground normal; the current z rotation is kept.
            calcRotation.eulerAngles = new Vector3 (calcRotation.eulerAngles.x, calcRotation.eulerAngles.y, myTransform.eulerAngles.z);
            // Lerp with Time.deltaTime * 4 eases the tilt in over several frames.
            myTransform.rotation = Quaternion.Lerp (myTransform.rotation, calcRotation, Time.deltaTime * 4.0f);
        }
    }

    // ------------------------------------------------------------------------

    void Die (bool shouldPlaySound)
    {
        energyBar.gameObject.SetActive (false);
        state = Constants.EnemyState.kEnemyDead;
        myRigidbody.velocity = Vector3.zero;
        // Freezing every position and rotation axis holds the body where it died; Reset later
        // restores only the rotation freeze.
        myRigidbody.constraints = RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePositionX |
                                 RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezePositionZ;

        if (deathSource && shouldPlaySound) {
            deathSource.Play ();
        }

		// Enemies with a death clip play it. Those without one use dieEffect instead, make the
		// collider a trigger and hide their renderer after 0.25 s.
		if (model.animation[deathAnimName] != null) {
            CancelInvoke ("ContinueIdleAnimation");
            model.animation.CrossFade (deathAnimName);
        }
        else if (dieEffect != null) {
            collider.isTrigger = true;
            // Turning the effect off first means SetActive(true) re-activates it even if it was
            // still on.
            if (dieEffect.activeSelf) {
                dieEffect.SetActive (false);
            }
            dieEffect.SetActive (true);
            StartCoroutine (TurnOffRenderer ());
        }

        // Init gave the object a type tag; clearing it means tag lookups no longer find the dead
        // enemy.
        gameObject.tag = "Untagged";
    }

    // ------------------------------------------------------------------------

    IEnumerator TurnOffRenderer ()
    {
        yield return new WaitForSeconds (0.25f);
        if (gameObject.GetComponentInChildren <Renderer> ()) {
            gameObject.GetComponentInChildren <Renderer> ().enabled = false;
        }
    }

    // ------------------------------------------------------------------------

    void UpdateStats ()
    {
        // Only ApplyDamage calls this after Die, so only kills by damage count and pay
        // rewardValue.
        Controller.UpdateKills (typeNumber, 1);
        Controller.UpdateCurrency (rewardValue);
        GameController.SharedController ().UpdateData (rewardValue, type, extra);
    }

    // ------------------------------------------------------------------------
    // Animation Events
    // ------------------------------------------------------------------------

    void PlayIdleAnimation ()
    {
        // Idle animation also plays in the free (pooled) state, while an enemy is being reset.
        if (state == Constants.EnemyState.kEnemyFree || state == Constants.EnemyState.kEnemyIdle) {
            // With two or more idle clips, the first plays, ContinueIdleAnimation plays the second
            // after the first clip's length, and RepeatIdleAnimation restarts the cycle. Any state
            // other than free or idle stops the chain.
            model.animation.CrossFade (idleAnimName[0]);
            if (idleAnimName.Length > 1) {
                // Clearing the pending call first prevents two overlapping idle chains.
                CancelInvoke ("ContinueIdleAnimation");
                float invokeTime = model.animation [idleAnimName [0]].length;
                Invoke ("ContinueIdleAnimation", invokeTime);
            }
        }
    }

    // ------------------------------------------------------------------------

    void ContinueIdleAnimation ()
    {
        if (state == Constants.EnemyState.kEnemyFree || state == Constants.EnemyState.kEnemyIdle) {
            model.animation.CrossFade (idleAnimName[1]);
            float invokeTime = model.animation [idleAnimName [1]].length;
            Invoke ("RepeatIdleAnimation", invokeTime);
        }
    }
    
    // ------------------------------------------------------------------------

    void RepeatIdleAnimation ()
    {
        PlayIdleAnimation ();
    }

    // ------------------------------------------------------------------------
    // Custom Implementation
    // ------------------------------------------------------------------------

    IEnumerator StopBlood ()
    {
        yield return new WaitForSeconds (1.0f);
        // Hides the blood effect one second after the coroutine starts.
        bloodEffect.SetActive (false);
    }

    // ------------------------------------------------------------------------
    // Gizmos
    // ------------------------------------------------------------------------

    void OnDrawGizmos ()
    {
        Gizmos.color = Color.red;
        // Draws only the probe used by enemies that are not small, from half an extent below the
        // collider centre to lineCastEnd.
        Gizmos.DrawLine (new Vector3 (collider.bounds.center.x, collider.bounds.center.y - collider.bounds.extents.y / 2.0f, collider.bounds.center.z),
                         lineCastEnd.position);
    }
   
    // ------------------------------------------------------------------------
    // Methods
    // ------------------------------------------------------------------------

    public void Provoked ()
    {
        // Only an idle enemy can be provoked, matching CanProvoke; running, attacking and dead
        // enemies ignore the call.
        if (state == Constants.EnemyState.kEnemyIdle) {
            CalculateInitialDirection ();
            state = Constants.EnemyState.kEnemyRunning;
            CancelInvoke ("ContinueIdleAnimation");
            model.animation.CrossFade (runningAnimName);
        }
    }

    // ------------------------------------------------------------------------

    public void Reset ()
    {
        // Without an assigned model, animations play on this object itself.
        if(model == null) {
            model = gameObject;
        }
        CancelInvoke ();
        bloodEffect.SetActive (false);

        // The player transform is cached the first time it is available and kept across later
        // resets.
        if (GameController.SharedController ().player != null &&
            playerTransform == null) {
            playerTransform = GameController.SharedController ().player.transform;
        }
        
        // Free marks the instance as reusable for EnemyGenerator, and the idle cycle is queued
        // right away.
        state = Constants.EnemyState.kEnemyFree;
        PlayIdleAnimation ();
        health = maxHealth;
        inAirTime = 0.0f;
        isGrounded = true;
        collider.isTrigger = false;
        // These caches must be filled before Init or the physics methods run.
        myTransform = transform;
        myRigidbody = rigidbody;
        typeNumber = GameController.SharedController ().GetEnemyTypeNumber (type);
        model.animation [runningAnimName].speed = runAnimSpeed;

        myRigidbody.constraints = RigidbodyConstraints.FreezeRotation;

        float yCalc = 0.0f;

        if (isSmall) {
            yCalc = collider.bounds.extents.y / 2.0f * smallColliderMultiplier;
        }
        else {
            yCalc = -(collider.bounds.extents.y / 2.0f);
        }

        if (gameObject.GetComponentInChildren <Renderer> () &&
           !gameObject.GetComponentInChildren <Renderer> ().enabled) {
            gameObject.GetComponentInChildren <Renderer> ().enabled = true;
        }

        // Moves the probe end to the height where CheckInFront starts its linecast, so the probe
        // runs level.
        lineCastEnd.position = new Vector3 (lineCastEnd.position.x, collider.bounds.center.y + yCalc, lineCastEnd.position.z);

        // The instance ends hidden; the caller positions it, activates it and calls Init.
        gameObject.SetActive (false);
    }

    // ------------------------------------------------------------------------

    public void Init ()
    {
        if(model == null) {
            model = gameObject;
        }
        isSafe = true;
        // Facing is cleared on each spawn, and the health bar is refilled from the health value
        // Reset set.
        myTransform.eulerAngles = Vector3.zero;
        gameObject.tag = GameController.SharedController ().GetEnemyTag (type);
        state = Constants.EnemyState.kEnemyIdle;
        
        energyBar.gameObject.SetActive (true);
        energyBar.SetValueMax (maxHealth);
        energyBar.SetValueCurrent (health);
        EnergyBarToolkit.FilledRenderer3D renderer = energyBar.gameObject.GetComponent <EnergyBarToolkit.FilledRenderer3D> ();
        renderer.textureBarColor = Color.green;
        
        // Removal checks run every 2 seconds for enemies that can attack and every 5 seconds for
        // others.
        int calc = 5;
        if (canAttack) {
            calc = 2;
        }
        InvokeRepeating ("CheckForRemoval", calc, calc);
    }
    
    // ------------------------------------------------------------------------

    public void BecomeSafe ()
    {
        // Only running or attacking enemies return to idle; dead or free ones are left as they
        // are.
        if (state == Constants.EnemyState.kEnemyRunning ||
            state == Constants.EnemyState.kEnemyAttacking) {
            isSafe = true;
            state = Constants.EnemyState.kEnemyIdle;
            PlayIdleAnimation ();
        }
    }
    
    // ------------------------------------------------------------------------

    public void ApplyDamage (int playerDamage)
    {
        // Damage to a dead enemy is ignored. With maxHealth 80 and hits of 25, health goes 55,
        // then 30 (the bar turns red at 35 or less), then 5, then -20, which kills it.
        if (state != Constants.EnemyState.kEnemyDead) {
            health -= playerDamage;
            energyBar.SetValueCurrent (health);
            
            if (health <= 0) {
                // Die runs before UpdateStats, so the state is already dead when the rewards are
                // reported.
                Die (true);
                UpdateStats ();
            }
            else {
                if (health <= 35) {
                    EnergyBarToolkit.FilledRenderer3D renderer =
                        energyBar.gameObject.GetComponent <EnergyBarToolkit.FilledRenderer3D> ();
                    
                    if (renderer.textureBarColor != Color.red) {
                        renderer.textureBarColor = Color.red;
                    }
                }
            }
        }
    }
    
    // ------------------------------------------------------------------------

    public void Remove ()
    {
        // Only dead enemies leave; the generator then either resets them into the pool or destroys
        // them.
        if (state == Constants.EnemyState.kEnemyDead) {
            GameController.SharedController ().ReduceEnemies (gameObject.GetComponent <Enemy> ());
            gameObject.SetActive (false);
        }
    }
    
    // ------------------------------------------------------------------------

    public bool CanProvoke ()
    {
        if (state == Constants.EnemyState.kEnemyIdle) {
            return true;
        }
        
        return false;
    }

    // ------------------------------------------------------------------------

    public bool IsFree ()
    {
        if (state == Constants.EnemyState.kEnemyFree) {
            return true;
        }
        
        return false;
    }

    // ------------------------------------------------------------------------
}
