/*
 * Deletes one working-memory variable and always returns SUCCESS, even when the variable
 * expression is invalid and nothing is removed.
 */
using RAIN.Action;
using RAIN.Representation;
using System;
using UnityEngine;

[RAINAction("Memory/Remove Memory Item")]
public class RainActionRemoveMemoryItem : RAINAction {
    public Expression purgeVariable;

    public RainActionRemoveMemoryItem() { }

	public override void Start(RAIN.Core.AI ai)
	{
		base.Start (ai);
	}
	
	public override RAINAction.ActionResult Execute(RAIN.Core.AI ai)
	{
		if (purgeVariable.IsValid) {
			ai.WorkingMemory.RemoveItem (purgeVariable.VariableName);
		}

        return RAINAction.ActionResult.SUCCESS;
	}

	public override void Stop(RAIN.Core.AI ai)
	{
		base.Stop (ai);
	}
}
