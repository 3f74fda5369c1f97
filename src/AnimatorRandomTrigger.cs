/*
 * Fires a randomly picked Animator trigger at a steady rate while enabled. Each call reschedules
 * itself with Invoke after its pick, and disabling cancels the pending call.
 */
using UnityEngine;
using FullInspector;

public class AnimatorRandomTrigger : SetupableBehaviour {

    [InspectorTooltip("The Animator to send trigger event to")]
    public Animator animator;
    [InspectorTooltip("The list of possible trigger event to random from \r\n\t\tempty string to add the possibility to not trigger the animator")]
    public string[] triggers;
    [InspectorTooltip("Frequency to send randomize event!!")]
    public float randomFreq;

    /// <summary>
    /// Seconds between picks. A randomFreq of 2 gives 0.5, and zero or a negative value gives null,
    /// so no call is ever scheduled.
    /// </summary>
    private float? randomInterval
    { get { return randomFreq > 0 ? (float?)(1f / randomFreq) : null; } }

	protected void OnEnable () 
    {
        if (animator != null)
        {
            if(randomInterval.HasValue)
                Invoke("SendRandomInterval", randomInterval.Value);
        }
	}

	protected void SendRandomInterval()
    {
        int randInd = Random.Range(0, triggers.Length);
        // An empty entry is a valid pick that sends no trigger, which lowers the odds of
        // animating.
        string trigger = triggers[randInd];

        if(animator != null && trigger != string.Empty)
            animator.SetTrigger(trigger);

        // Rescheduling only after the pick keeps calls from overlapping, and with no animator the
        // cycle stops.
        if (animator != null)
        {
            if (randomInterval.HasValue)
                Invoke("SendRandomInterval", randomInterval.Value);
        }
	}

	protected void OnDisable () 
    {
        CancelInvoke("SendRandomInterval");
	}

    protected override bool SetupComponent()
    {
        animator = GetComponent<Animator>();
        return animator != null;
    }
}
