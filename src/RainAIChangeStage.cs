/*
 * Overwrites a string state variable in the AI's working memory with the value of targetState. It
 * fails with a warning if either expression is invalid or the variable does not exist yet. The old
 * value is read first, so an AIStateNotifier on the body can receive both the previous and the new
 * state.
 */
using UnityEngine;
using RAIN.Action;
using RAIN.Core;
using RAIN.Representation;

[RAINAction("Change AI State")]
public class RainAIChangeStage : RAINAction
{
	public Expression aiState;
	public Expression targetState;

	
	public override void Start(RAIN.Core.AI ai)
	{
		base.Start(ai);
	}
	
	public override ActionResult Execute(AI ai)
	{
		if (!aiState.IsValid)
		{
			Debug.LogWarning("AI State is not valid", ai.Body);
			return ActionResult.FAILURE;
		}

		if (!targetState.IsValid)
		{
			Debug.LogWarning("Target State is not valid", ai.Body);
			return ActionResult.FAILURE;
		}

		if (!ai.WorkingMemory.ItemExists(aiState.VariableName))
		{
			Debug.LogWarning("AI State variable does not exit", ai.Body);
			return ActionResult.FAILURE;
		}

		// Read before the write below; otherwise the notifier would receive the new state in place
		// of the old one.
		string currentState = ai.WorkingMemory.GetItem<string>(aiState.VariableName);
		string targetStateString = targetState.Evaluate<string>(ai.DeltaTime, ai.WorkingMemory);

		ai.WorkingMemory.SetItem<string>(aiState.VariableName, targetStateString);

		// call a event when the bot notifier is attached to the AI's target component
		AIStateNotifier notifier = ai.Body.GetComponent<AIStateNotifier>();
		if (notifier != null)
		{
			notifier.changeEventHandler.Invoke(currentState, targetStateString);
		}

		return ActionResult.SUCCESS;
	}
	
	public override void Stop(RAIN.Core.AI ai)
	{
		base.Stop(ai);
	}
}
