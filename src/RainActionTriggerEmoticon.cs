/*
 * Fires an animator trigger on the body's emoticon image. Start takes the first UI Image on the
 * body or its children and caches that image's Animator. Execute sets the trigger and returns
 * SUCCESS at once.
 */
using RAIN.Action;
using RAIN.Representation;
using System;
using UnityEngine;
using UnityEngine.UI;

[RAINAction("Animator/Mouse Trigger Emoticon")]
public class RainActionTriggerEmoticon : RAINAction {
    Animator animator;
    public Expression trigger;

    public RainActionTriggerEmoticon() { }

	public override void Start(RAIN.Core.AI ai)
	{
		base.Start (ai);

        Image EmoticoneMouse = ai.Body.GetComponentInChildren<Image>();
		if (EmoticoneMouse != null)
            animator = EmoticoneMouse.GetComponent<Animator>();
	}
	
	public override RAINAction.ActionResult Execute(RAIN.Core.AI ai)
	{
		if (animator == null) {
			Debug.Log("Cannot find the emoticon animator from this body", ai.Body);
			return RAINAction.ActionResult.FAILURE;
		}
		
		// The expression's text as typed is used as the trigger name. It is not evaluated against
		// working memory.
		animator.SetTrigger(trigger.ExpressionAsEntered);
		return RAINAction.ActionResult.SUCCESS;
	}

	public override void Stop(RAIN.Core.AI ai)
	{
		base.Stop (ai);
	}
}
