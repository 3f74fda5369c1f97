/*
 * Writes a float into working memory. It fails only when the name or the value expression is
 * invalid.
 */
using RAIN.Action;
using RAIN.Representation;
using System;
using UnityEngine;

[RAINAction("Memory/Set Memory Item (float)")]
public class RainActionSetMemoryFloatItem : RAINAction {
    public Expression itemName;
    public Expression itemValue;

    public RainActionSetMemoryFloatItem() { }

	public override void Start(RAIN.Core.AI ai)
	{
		base.Start (ai);
	}
	
	public override RAINAction.ActionResult Execute(RAIN.Core.AI ai)
	{
		if (itemName.IsValid && itemValue.IsValid) {
            // The value is evaluated against working memory on every tick, so it can be derived
            // from other memory items.
            ai.WorkingMemory.SetItem<float>(itemName.VariableName, itemValue.Evaluate<float>(ai.DeltaTime, ai.WorkingMemory));
            return RAINAction.ActionResult.SUCCESS;
		} else {
			Debug.Log("Invalid itemName or itemValue in Set Memory Item RAIN action.", ai.Body);
            return RAINAction.ActionResult.FAILURE;
		}
	}

	public override void Stop(RAIN.Core.AI ai)
	{
		base.Stop (ai);
	}
}
