/*
 * Picks a random nearby point for wandering and writes it to working memory. Start fixes the
 * maximum distance and caches the agent. Each Execute samples a horizontal direction and a
 * distance, then sphere-casts down onto the candidate point. The point is stored with SUCCESS only
 * when nothing on the obstacle layers is hit. Otherwise the action returns RUNNING and samples
 * afresh on the next tick.
 */
using RAIN.Action;
using RAIN.Representation;
using System;
using UnityEngine;

[RAINAction("Movement/Random Wander Point")]
public class RainActionRandomWanderPoint : RAINAction {
    private const float MIN_RANDOM_RANGE = 0.3f;
    public Expression maxRandomRange;
    public Expression targetVariable;

    float _maxRandomRange;
    NavMeshAgent navMeshAgent;

    public RainActionRandomWanderPoint() { }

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
	}
	
	public override RAINAction.ActionResult Execute(RAIN.Core.AI ai)
	{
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

        Vector3 currentPosition = ai.Body.transform.position;
        // X and Z are each drawn from -1 to 1 and Y is zero, so the point stays at the body's
        // height. If both draws are zero, normalising yields zero, and the candidate is the
        // current position.
        Vector3 randomDirection = new Vector3(UnityEngine.Random.Range(-1, 1f), 0, UnityEngine.Random.Range(-1, 1f));

        float randomDistance = UnityEngine.Random.Range(MIN_RANDOM_RANGE, _maxRandomRange);

        Vector3 result = currentPosition + randomDirection.normalized * randomDistance;

        //Check if the wander position is availale in the NavMesh
        float mouseRadius = navMeshAgent.radius;
        // The cast starts 100 units above the candidate, with the agent's radius. It is the same
        // clearance test the run-away action uses.
        Vector3 raydown = result + Vector3.up * 100;
        LayerMask mask = LayerMask.GetMask("Obstacles", "NavMesh Bake Helper");
        Ray r = new Ray(raydown, Vector3.down);

        if (!Physics.SphereCast(r, mouseRadius, Mathf.Infinity, mask)) {
            ai.WorkingMemory.SetItem<Vector3>(targetVariable.VariableName, result);
            return RAINAction.ActionResult.SUCCESS;
        }

        // No state changes here, so each retry is an independent new sample.
        return RAINAction.ActionResult.RUNNING;
	}

	public override void Stop(RAIN.Core.AI ai)
	{
		base.Stop (ai);
	}
}
