/*
 * A RAIN behaviour tree action that plays a one-shot sound from the SoundbankWarper on the AI
 * body, using the expression text as the sound name.
 */
using UnityEngine;
using RAIN.Action;
using RAIN.Core;
using RAIN.Representation;

[RAINAction("Sound/Trigger Sound in Soundbank")]
public class RainActionTriggerSoundInSoundbank : RAINAction
{
	public Expression triggerName;
    /// <summary>
    /// Looked up once in Start, so a soundbank added later is seen only when the action starts
    /// again.
    /// </summary>
    SoundbankWarper soundbank;

    public override void Start(AI ai)
	{
		base.Start(ai);

        //Search for a SoundBank in the AI body
        soundbank = ai.Body.GetComponent<SoundbankWarper>();
	}
	
	public override ActionResult Execute(AI ai)
	{
        // Fails on every run while no soundbank was found.
        if (soundbank == null)
        {
            Debug.LogWarning("Cannot find a soundbank in game object", ai.Body);
            return ActionResult.FAILURE;
        }

        //Play a sound by trigger name
        soundbank.PlayOneShot(triggerName.ExpressionAsEntered);
		return ActionResult.SUCCESS;
	}

    public override void Stop(AI ai)
	{
		base.Stop(ai);
	}
}
