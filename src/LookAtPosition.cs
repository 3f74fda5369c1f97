/*
 * Turns this object toward the world point target by at most angularSpeed degrees per second, but
 * only while something else keeps the component enabled.
 */
using UnityEngine;

public class LookAtPosition : MonoBehaviour
{

    public Vector3 target;

    public float angularSpeed = 1f;

    protected void Start()
    {
        enabled = false;
    }
    protected void Update()
    {
        // Converts degrees to radians. For example, 90 gives about 1.57 rad.
        float angularSpeedInRad = angularSpeed * 3.14f / 180;
        float maxAngleDelta = angularSpeedInRad * Time.deltaTime;
        Vector3 desireDir = (target - transform.position).normalized;
        transform.forward = Vector3.RotateTowards(transform.forward, desireDir, maxAngleDelta, 1f);
    }

}
