/*
 * Decides whether the AI notices the player, based on how fast the player moves compared with how
 * close they are. Start resolves the player's CharacterMotor from working memory and a detection
 * radius. Execute fails when the player is outside that radius. Inside it, Execute succeeds only
 * when the player's fraction of top forward speed is larger than their distance as a fraction of
 * the radius.
 */
using UnityEngine;

using RAIN.Core;
using RAIN.Action;
using RAIN.Representation;

[RAINAction("Detect/Detect Player based on Speed")]
public class RainActionDetectPlayerOnSpeed : RAINAction {
    public Expression playerMount;
    public Expression detectRadius;

    CharacterMotor motor;
    float radius;

   public RainActionDetectPlayerOnSpeed() { }

	public override void Start(AI ai)
	{
		base.Start (ai);
        if (playerMount.IsValid && ai.WorkingMemory.GetItemType(playerMount.VariableName) == typeof(GameObject))
        {
            GameObject go = ai.WorkingMemory.GetItem<GameObject>(playerMount.VariableName);
            motor = go.GetComponent<CharacterMotor>();
        }

        // A radius of zero or less would break the normalisation in Execute, so it falls back to
        // 2.
        radius = detectRadius.Evaluate<float>(ai.DeltaTime, ai.WorkingMemory);
        if (radius <= 0)
        {
            Debug.Log("Cannot get radius. Use default value");
            radius = 2;
        }
	}
	
	public override RAINAction.ActionResult Execute(AI ai)
	{
        if (motor == null)
        {
            Debug.LogWarning("Cannot get motor from player aspect", ai.Body);
            return RAINAction.ActionResult.FAILURE;
        }

        // Both values are ratios. For example, with radius 2 and the player 1 unit away, the
        // normalised distance is 0.5. Moving at 60% of max forward speed (0.6 > 0.5) succeeds,
        // while 40% fails. A standing player gives 0 and is never detected.
        float speedAlert = motor.movement.velocity.magnitude / motor.movement.maxForwardSpeed;
        float distance = (ai.Body.transform.position - motor.transform.position).magnitude / radius;

        if (distance > 1)
            return RAINAction.ActionResult.FAILURE;

        return  speedAlert > distance ? RAINAction.ActionResult.SUCCESS : RAINAction.ActionResult.FAILURE;
	}

	public override void Stop(AI ai)
	{
		base.Stop (ai);
	}
}
