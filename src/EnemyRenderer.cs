/*
 * Asks the parent Enemy to remove itself once this renderer is out of every camera's view.
 */
using UnityEngine;

public class EnemyRenderer : MonoBehaviour
{
    public Enemy parent;

    void OnBecameInvisible ()
    {
        parent.Remove ();
    }

    // ------------------------------------------------------------------------
}
