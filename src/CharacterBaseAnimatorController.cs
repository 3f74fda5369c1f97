/*
 * Each frame, copies CharacterMotor state into Animator parameters: the grounded flag, the raw
 * vertical speed, and forward speed divided by maxForwardSpeed.
 */
using UnityEngine;

using FullInspector;

public class CharacterBaseAnimatorController : SetupableBehaviour
{
    [InspectorTooltip("The Animator that this script will control")]
    public Animator animator;
    [InspectorTooltip("The motor to get speed value from")]
    public CharacterMotor motor;

    protected void Update() 
    {
        //setting base parameters
        animator.SetBool("isGrounded", motor.grounded);

        Vector3 globalVelocity = motor.movement.velocity;
        float ySpeed = globalVelocity.y;
        // Projecting velocity onto the facing direction makes backward motion negative. moveSpeed
        // then eases toward the result by at most 0.1 per frame, so going from 0 to 1 takes ten
        // frames.
        float xzSpeed = Vector3.Dot(new Vector3(globalVelocity.x, 0, globalVelocity.z), motor.transform.forward);

        //for smooth animation transition => use function
        animator.SetFloat("moveSpeed", Mathf.MoveTowards(animator.GetFloat("moveSpeed"), xzSpeed / motor.movement.maxForwardSpeed, 0.1f));
        animator.SetFloat("jumpSpeed", ySpeed);
	}

    protected override bool SetupComponent()
    {
        animator = GetComponent<Animator>();
        motor = GetComponent<CharacterMotor>();

        return animator != null && motor != null;
    }
}
