/*
 * Tracks a run timer that drains while the character moves fast and refills otherwise, and exposes
 * canRun for other code to read.
 */
using UnityEngine;

public class CharacterStamina : MonoBehaviour
{
    public bool canRun { get; private set; }

    public float maxRunDuration;
    public float regenRate;

    private float runDuration;
    private CharacterMotor motor;

    // Use this for initialization
    protected void Start()
    {
        motor = GetComponent<CharacterMotor>();
        runDuration = maxRunDuration;
    }

    // Update is called once per frame
    protected void Update()
    {
        // Speed is taken as a fraction of maxForwardSpeed, and above 0.7 counts as running, which
        // drains one second per second.
        float normalVelocity = motor.movement.velocity.magnitude / motor.movement.maxForwardSpeed;
        if (normalVelocity > 0.7f)
        {
            runDuration = Mathf.MoveTowards(runDuration, 0, Time.deltaTime);
        }
        else
        {
            runDuration = Mathf.MoveTowards(runDuration, maxRunDuration, Time.deltaTime * regenRate);
        }

        if (canRun && runDuration <= 0)
        {
            canRun = false;
        }
        // Running is re-enabled only once the timer is above 1 second rather than above 0, so
        // canRun does not flicker just after it empties.
        if (!canRun && runDuration > 1)
        {
            canRun = true;
        }
    }
}
