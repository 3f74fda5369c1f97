/*
 * Calls a method by name on a component of the AI body, using the raw entered text of both fields
 * rather than evaluating them as expressions. A missing component or method fails the action with
 * a warning.
 */
using UnityEngine;
using System.Reflection;
using RAIN.Action;
using RAIN.Core;
using RAIN.Representation;

[RAINAction("Script/Call Method")]
public class RainActionCallMethod : RAINAction
{
	public Expression componentName;
	public Expression methodName;

	public override void Start(RAIN.Core.AI ai)
	{
		base.Start(ai);
	}
	
	public override ActionResult Execute(AI ai)
	{
		Component targetComp = ai.Body.GetComponent(componentName.ExpressionAsEntered);

		if (targetComp == null)
		{
			Debug.LogWarning("Component with name " + componentName.ExpressionAsEntered + " cannot be found", ai.Body);
			return ActionResult.FAILURE;
		}

		// GetMethod given only a name finds public methods only.
		MethodInfo method = targetComp.GetType ().GetMethod (methodName.ExpressionAsEntered);

		if (method == null)
		{
			Debug.LogWarning("No method with name " + methodName.ExpressionAsEntered + " can be found inside " + 
				componentName.ExpressionAsEntered, ai.Body);
			return ActionResult.FAILURE;
		}

		// Passing null as the argument list means the found method must take no parameters.
		method.Invoke (targetComp, null);

		return ActionResult.SUCCESS;
	}
	
	public override void Stop(RAIN.Core.AI ai)
	{
		base.Stop(ai);
	}
}
