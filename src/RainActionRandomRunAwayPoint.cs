/*
 * Picks a random point roughly away from a threat and writes it to working memory, retrying until
 * the point is clear. Start fixes the maximum run distance, caches the agent and resets the angle
 * spread. Each Execute rotates the away direction by a random yaw within the current spread and
 * samples a distance. It then sphere-casts down onto the candidate point. A blocked point widens
 * the spread by 10 degrees, up to 120, and returns RUNNING so the next tick tries again.
 */
using RAIN.Action;
using RAIN.Representation;
using System;
using UnityEngine;

[RAINAction("Movement/Random Run Away Point")]
public class RainActionRandomRunAwayPoint : RAINAction {
    private const float MIN_RANDOM_RANGE = 0.3f;
    private const float MIN_RANDOM_ANGLE = 10;
    private const float MAX_RANDOM_ANGLE = 120;
    private const float STEP_RANDON_ANGLE = 10;
    public Expression maxRandomRange;
    public Expression targetVariable;
    public Expression runAwayTarget;

    float _maxRandomRange;
    NavMeshAgent navMeshAgent;
    /// <summary>
    /// Half-width in degrees of the random yaw cone. It starts at MIN_RANDOM_ANGLE each run and
    /// grows by STEP_RANDON_ANGLE after each blocked try.
    /// </summary>
    float randomAngleRange;

    public RainActionRandomRunAwayPoint() { }

	public override void Start(RAIN.Core.AI ai)
	{
		base.Start (ai);

        if (maxRandomRange.IsValid) {
            // The maximum is raised to at least MIN_RANDOM_RANGE, so the distance range below is
            // never inverted.
            _maxRandomRange = Mathf.Max(MIN_RANDOM_RANGE, maxRandomRange.Evaluate<float>(ai.DeltaTime, ai.WorkingMemory));
        }
        else
        {
            Debug.Log("Random Range is invalid. Use the default random range: " + MIN_RANDOM_RANGE, ai.Body); 
            _maxRandomRange = MIN_RANDOM_RANGE;
        }

        navMeshAgent = ai.Body.GetComponent<NavMeshAgent>();
        randomAngleRange = MIN_RANDOM_ANGLE;
	}
	
	public override RAINAction.ActionResult Execute(RAIN.Core.AI ai)
	{
        if (!runAwayTarget.IsValid || !ai.WorkingMemory.ItemExists(runAwayTarget.VariableName) || ai.WorkingMemory.GetItemType(runAwayTarget.VariableName) != typeof(GameObject))
        {
            Debug.LogWarning("Run away target is invalid", ai.Body);
            return RAINAction.ActionResult.FAILURE;
        }

        if (navMeshAgent == null)
        {
            Debug.LogWarning("Character has no NavMeshAgent attached.", ai.Body);
            return RAINAction.ActionResult.FAILURE;
        }

        if(!targetVariable.IsValid)
        {
            Debug.LogWarning("Target Variable invalid.", ai.Body);
            return RAINAction.ActionResult.FAILURE;
        }
		
        Vector3 targetPosition = ai.WorkingMemory.GetItem<GameObject>(runAwayTarget.VariableName).transform.position;
        Vector3 currentPosition = ai.Body.transform.position;

        // This points from the threat through the body. If the two positions coincide, it is zero,
        // and the candidate becomes the current position.
        Vector3 awayDirection = currentPosition - targetPosition;

        float randomAngle = UnityEngine.Random.Range(-randomAngleRange, randomAngleRange);
        // Rotation is about the world Y axis only. For example, at a spread of 30, yaw is drawn
        // from -30 to 30 degrees.
        Vector3 runDirection = Quaternion.Euler(0, randomAngle, 0) * awayDirection;
        float runDistance = UnityEngine.Random.Range(MIN_RANDOM_RANGE, _maxRandomRange);

        Vector3 result = currentPosition + runDirection.normalized * runDistance;

        //Check if the runaway position is availale in the NavMesh
        float mouseRadius = navMeshAgent.radius;
        // The cast starts 100 units above the candidate and runs downward with the agent's radius.
        // Any hit on the listed layers rejects the point.
        Vector3 raydown = result + Vector3.up * 100;
        LayerMask mask = LayerMask.GetMask("Obstacles", "NavMesh Bake Helper");
        Ray r = new Ray(raydown, Vector3.down);
        if (!Physics.SphereCast(r, mouseRadius, Mathf.Infinity, mask)) {
            ai.WorkingMemory.SetItem<Vector3>(targetVariable.VariableName, result);
            return RAINAction.ActionResult.SUCCESS;
        }

        // For example, after three blocked tries the spread is 40 degrees. After eleven it reaches
        // the 120 degree cap, and it stays there until the next Start.
        randomAngleRange = Mathf.Min(randomAngleRange + STEP_RANDON_ANGLE, MAX_RANDOM_ANGLE);

        return RAINAction.ActionResult.RUNNING;
	}

	public override void Stop(RAIN.Core.AI ai)
	{
		base.Stop (ai);
	}
}
