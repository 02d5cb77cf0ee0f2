using UnityEngine;

/// <summary>
/// The hunter: turns and walks on the input axes, at a pace that the speed upgrades raise, attacks
/// the animals in front of it, is hurt by theirs with a short immunity, and dies.
/// </summary>
public class KTPlayer : MonoBehaviour
{
    public float turnSpeed = 120.0f;
    public float speedMultiplier = 0.2f;
    public float attackDistance = 8.0f;
    public float hurtTime = 0.4f;
    Constants.PlayerState state;

    // ------------------------------------------------------------------------

    void Update ()
    {
        if (state == Constants.PlayerState.kPlayerDead ||
            !GameController.SharedController ().CanInteract) {
            return;
        }

        float turn = Input.GetAxis ("Horizontal");
        float move = Input.GetAxis ("Vertical");

        transform.Rotate (Vector3.up * turn * turnSpeed * Time.deltaTime);
        // Controller.GetSpeed is the raw stat, 30 at the start and 2 more for each upgrade.
        transform.position += transform.forward * move * Controller.GetSpeed () * speedMultiplier * Time.deltaTime;

        if (state != Constants.PlayerState.kPlayerTakingDamage) {
            if (turn != 0.0f || move != 0.0f) {
                state = Constants.PlayerState.kPlayerWalking;
            }
            else {
                state = Constants.PlayerState.kPlayerIdle;
            }
        }
    }

    // ------------------------------------------------------------------------

    void Recover ()
    {
        if (state == Constants.PlayerState.kPlayerTakingDamage) {
            state = Constants.PlayerState.kPlayerIdle;
        }
    }

    // ------------------------------------------------------------------------
    // Methods
    // ------------------------------------------------------------------------

    public void Attack ()
    {
        if (state == Constants.PlayerState.kPlayerDead) {
            return;
        }
        state = Constants.PlayerState.kPlayerAttacking;

        // Living animals carry their type's tag; a corpse is untagged and is not hit again.
        for (int i = 1; i <= 9; i++) {
            string tag = GameController.SharedController ().GetEnemyTag ((Constants.EnemyType)i);
            foreach (GameObject animal in GameObject.FindGameObjectsWithTag (tag)) {
                Vector3 localPos = transform.InverseTransformPoint (animal.transform.position);

                if (localPos.z > 0.0f && localPos.magnitude <= attackDistance) {
                    Enemy enemy = animal.GetComponent <Enemy> ();
                    enemy.ApplyDamage (Controller.GetStrength ());
                    enemy.bloodEffect.SetActive (true);
                    enemy.StartCoroutine ("StopBlood");

                    if (enemy.CanProvoke ()) {
                        enemy.IsSafe = false;
                        enemy.Provoked ();
                    }
                }
            }
        }
    }

    // ------------------------------------------------------------------------

    public bool CanTakeDamage ()
    {
        return state != Constants.PlayerState.kPlayerDead &&
            state != Constants.PlayerState.kPlayerTakingDamage;
    }

    // ------------------------------------------------------------------------

    public void TakeDamage ()
    {
        // The hurt time is shorter than an animal's damage tick, so ticks can follow one another.
        state = Constants.PlayerState.kPlayerTakingDamage;
        CancelInvoke ("Recover");
        Invoke ("Recover", hurtTime);
    }

    // ------------------------------------------------------------------------

    public void Die ()
    {
        state = Constants.PlayerState.kPlayerDead;
    }

    // ------------------------------------------------------------------------
}
