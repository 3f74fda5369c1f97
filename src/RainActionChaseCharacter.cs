/*
 * Moves the AI body toward a working-memory target with its NavMeshAgent. The target is either a
 * GameObject's position or a MoveLookTarget's Position. Start resolves the distance threshold and
 * the agent once. Each Execute re-reads the target, succeeds once within the threshold, reissues
 * SetDestination only when the target position has changed, and fails if the agent has no complete
 * path. Stop halts the agent.
 */
using UnityEngine;
using RAIN.Action;
using RAIN.Core;
using RAIN.Representation;
using RAIN.Motion;

[RAINAction("Movement/Chase Character")]
public class RainActionChaseCharacter : RAINAction
{
	public Expression moveTarget;		// the target could be a game object or a Vector3 & Quaternion
	public Expression closeEnoughThreshold;

	private Vector3 _moveTarget;
	private float _closeEnough;
	private float DEFAULT_CLOSE_THRESHOLD = 0.1f;

	private NavMeshAgent navMeshAgent;

	/// <summary>
	/// Null until the first Execute after Start, so that call always sets a destination; afterwards
	/// it keeps SetDestination from being reissued each tick while the target stays put.
	/// </summary>
	private Vector3? previousMoveTarget = null;

	public override void Start(RAIN.Core.AI ai)
	{
		base.Start(ai);
		// set _closeEnough
		if (closeEnoughThreshold.IsValid)
		{
			_closeEnough = closeEnoughThreshold.Evaluate<float>(ai.DeltaTime, ai.WorkingMemory);
			// Negative thresholds fall back to the default; zero is kept.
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

		navMeshAgent = ai.Body.GetComponent<NavMeshAgent>();
		previousMoveTarget = null;
	}

	public override ActionResult Execute(AI ai)
	{
		if (navMeshAgent == null)
		{
			Debug.LogWarning("Cannot find NavMeshAgent in this object", ai.Body);
			return ActionResult.FAILURE;
		}

		if (!moveTarget.IsValid || !ai.WorkingMemory.ItemExists(moveTarget.VariableName))
		{
			Debug.LogWarning("Move Target is not valid", ai.Body);
			return ActionResult.FAILURE;
		}

		if (ai.WorkingMemory.GetItemType(moveTarget.VariableName) == typeof(GameObject))
		{
			GameObject moveTargetGameObject = moveTarget.Evaluate<GameObject>(ai.DeltaTime, ai.WorkingMemory);
			if (moveTargetGameObject != null)
			{
				_moveTarget = moveTargetGameObject.transform.position;
			}
			else
			{
				// A target variable holding a null GameObject ends the chase as a success.
				return ActionResult.SUCCESS;
			}
		}
		else if (ai.WorkingMemory.GetItemType(moveTarget.VariableName) == typeof(MoveLookTarget))
		{
			MoveLookTarget moveTargetMoveLookTarget = moveTarget.Evaluate<MoveLookTarget>(ai.DeltaTime, ai.WorkingMemory);
			_moveTarget = moveTargetMoveLookTarget.Position;
		}
		else
		{
			Debug.LogWarning("Move Target's type " + ai.WorkingMemory.GetItemType(moveTarget.VariableName) + " is not recognizable", ai.Body);
			return ActionResult.FAILURE;
		}

		Vector3 distanceBetween = _moveTarget - ai.Body.transform.position;
		float magnitude = distanceBetween.magnitude;

		// For example, with the default threshold of 0.1, a target 0.05 units away succeeds
		// without moving.
		if (magnitude < _closeEnough) 
		{
			return ActionResult.SUCCESS;
		} 
		else
		{
			if (!previousMoveTarget.HasValue || previousMoveTarget.Value != _moveTarget)
			{
				navMeshAgent.SetDestination(_moveTarget);
				navMeshAgent.Resume();
			}
		}

		previousMoveTarget = _moveTarget;

		if (navMeshAgent.pathStatus != NavMeshPathStatus.PathComplete)
		{
			Debug.Log("Cannot find a complete path for this target", ai.Body);
			return ActionResult.FAILURE;
		}

		// RUNNING keeps the action active, so the next Execute re-reads the target position.
		return ActionResult.RUNNING;
	}
	
	public override void Stop(RAIN.Core.AI ai)
	{ 
		base.Stop(ai);
		// Start stores whatever GetComponent returned, so this is null when the body has no
		// NavMeshAgent.
		if (navMeshAgent != null)
			navMeshAgent.Stop();
	}
}
