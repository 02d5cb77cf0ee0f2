// Stand-in for SmoothFollow, Unity's standard asset: while enabled, it places the camera distance
// behind and height above its target, turned toward the target.
using UnityEngine;

public class SmoothFollow : MonoBehaviour
{
    public Transform target;
    public float distance = 10.0f;
    public float height = 5.0f;

    void LateUpdate ()
    {
        if (!target) return;
        transform.position = target.position - target.forward * distance + Vector3.up * height;
        transform.rotation = Quaternion.LookRotation (target.position - transform.position);
    }
}
