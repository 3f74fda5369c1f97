/*
 * Moves the body to a target with a NavMeshAgent until it is within a distance threshold. Start
 * fixes the threshold, clears the first-run flag and caches the agent. Each Execute re-reads the
 * target, given as a Vector3, a GameObject or a MoveLookTarget, and checks the distance. On the
 * first tick it issues the destination. It then returns RUNNING while the agent's path is
 * complete, and FAILURE otherwise. Stop halts the agent.
 */
using RAIN.Action;
using RAIN.Representation;
using UnityEngine;

[RAINAction("Movement/Move to Position")]
public class RainActionNavMeshAgentMove : RAINAction {
    public Expression moveTarget;
    public Expression closeEnoughThreshold;

    Vector3 _moveTarget;
    float _closeEnough;

    NavMeshAgent navMeshAgent;

    float DEFAULT_CLOSE_THRESHOLD = 0.1f;

    /// <summary>
    /// Reset in Start, so each fresh run of the action issues exactly one SetDestination.
    /// </summary>
    bool firstTimeRunning = true;

    public RainActionNavMeshAgentMove() { }

	public override void Start(RAIN.Core.AI ai)
	{
        base.Start(ai);

        if (closeEnoughThreshold.IsValid)
        {
            _closeEnough = closeEnoughThreshold.Evaluate<float>(ai.DeltaTime, ai.WorkingMemory);

            // A negative threshold falls back to the default. Zero is kept as given.
            if (_closeEnough < 0)
            {
                _closeEnough = DEFAULT_CLOSE_THRESHOLD;
            }

        }
        else
        {
            _closeEnough = DEFAULT_CLOSE_THRESHOLD;
            Debug.Log("Close Enough Threshold is not valid. Use default value: " + DEFAULT_CLOSE_THRESHOLD, ai.Body);
        }

        firstTimeRunning = true;

        navMeshAgent = ai.Body.GetComponent<NavMeshAgent>();        
	}
	
	public override RAINAction.ActionResult Execute(RAIN.Core.AI ai)
	{
        if (navMeshAgent == null)
        {
            Debug.LogWarning("Cannot find NavMeshAgent in this object", ai.Body);
            return RAINAction.ActionResult.FAILURE;
        }

        //Get the target of the movement
        if (!moveTarget.IsValid || !ai.WorkingMemory.ItemExists(moveTarget.VariableName))
        {
            Debug.LogWarning("Move Target is not valid", ai.Body);
            return RAINAction.ActionResult.FAILURE;
        }

        // The target is re-read on every tick. A GameObject variable holding null is treated as
        // already reached.
        if (ai.WorkingMemory.GetItemType(moveTarget.VariableName) == typeof(Vector3)) {
            _moveTarget = moveTarget.Evaluate<Vector3>(ai.DeltaTime, ai.WorkingMemory);
        } else if (ai.WorkingMemory.GetItemType(moveTarget.VariableName) == typeof(GameObject)) {
            GameObject go = moveTarget.Evaluate<GameObject>(ai.DeltaTime, ai.WorkingMemory);
            if (go != null) {
                _moveTarget = go.transform.position;
            } else {
                return RAINAction.ActionResult.SUCCESS;
            }
        }
        else if (ai.WorkingMemory.GetItemType(moveTarget.VariableName) == typeof(RAIN.Motion.MoveLookTarget))
        {
            RAIN.Motion.MoveLookTarget target = moveTarget.Evaluate<RAIN.Motion.MoveLookTarget>(ai.DeltaTime, ai.WorkingMemory);
            _moveTarget = target.Position;
        }
        else
        {
            Debug.LogWarning("Move Target's type " + ai.WorkingMemory.GetItemType(moveTarget.VariableName) + " is not recognizable", ai.Body);
            return RAINAction.ActionResult.FAILURE;
        }

        //Measure the distance between the target and the character
        Vector3 between = _moveTarget - ai.Body.transform.position;
        float distance = between.magnitude;

        // The distance is strict and three-dimensional, so height difference counts. For example,
        // with the default 0.1, a body 0.05 units from the target succeeds at once, before any
        // path is requested.
        if (distance < (_closeEnough))
        {
            return RAINAction.ActionResult.SUCCESS;
        }

        //Check for first time, if i am visiting it the first time then move, otherwise disregard the move command because it already reach this location
        if (firstTimeRunning)
        {
            navMeshAgent.ResetPath();
            navMeshAgent.SetDestination(_moveTarget);
            navMeshAgent.Resume();
            firstTimeRunning = false;
	    }

		// Any status other than PathComplete fails the action, including a partial path. The check
		// runs on every tick while the action is RUNNING.
		if (navMeshAgent.pathStatus != NavMeshPathStatus.PathComplete) {
			Debug.Log("Cannot find a complete path for this target", ai.Body);
			return RAINAction.ActionResult.FAILURE;
		}
		
		return RAINAction.ActionResult.RUNNING;
    }

	public override void Stop(RAIN.Core.AI ai)
	{
		base.Stop (ai);
        if (navMeshAgent != null)
        {
            navMeshAgent.Stop();
        }
	}
}
