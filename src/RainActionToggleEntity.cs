/*
 * Switches one aspect of the AI's entity on or off. Start finds the first EntityRig on the body or
 * its children and resolves the aspect by name once. Execute then sets the aspect's active flag to
 * the evaluated enable expression on every tick, failing if the aspect is missing or the
 * expression is invalid.
 */
using RAIN.Action;
using RAIN.Entities;
using RAIN.Entities.Aspects;
using RAIN.Representation;
using System;
using UnityEngine;

[RAINAction("Entity/Toggle Entity")]
public class RainActionToggleEntity : RAINAction {
    public Expression aspectName;
    public Expression enable;

    RAINAspect aspect;

    public RainActionToggleEntity() { }

	public override void Start(RAIN.Core.AI ai)
	{
		base.Start (ai);

        EntityRig entityRig = ai.Body.GetComponentInChildren<EntityRig>();

        if (aspectName.IsValid && entityRig != null) {
            // The aspect is resolved once at start; an invalid name or a missing rig leaves it null
            // and Execute fails.
            aspect = entityRig.Entity.GetAspect(aspectName.Evaluate<string>(ai.DeltaTime, ai.WorkingMemory));
        }
	}
	
	public override RAINAction.ActionResult Execute(RAIN.Core.AI ai)
	{
        if (aspect == null)
        {
            Debug.LogWarning("Cannot find aspect with name " + aspectName.Evaluate<string>(ai.DeltaTime, ai.WorkingMemory), ai.Body);
            return RAINAction.ActionResult.FAILURE;
        }

        if (!enable.IsValid)
        {
            Debug.LogWarning("Cannot evaluate enable condition", ai.Body);
            return RAINAction.ActionResult.FAILURE;
        }

        // The bool is evaluated each time, so the same action can switch the aspect either way,
        // depending on working memory.
        aspect.IsActive = enable.Evaluate<bool>(ai.DeltaTime, ai.WorkingMemory);
        return RAINAction.ActionResult.SUCCESS;
	}

	public override void Stop(RAIN.Core.AI ai)
	{
		base.Stop (ai);
	}
}
