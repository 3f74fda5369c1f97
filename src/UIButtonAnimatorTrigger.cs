using FullInspector;
using UnityEngine;

//This class is used to call a trigger event for an animator that is bound with the target UI.Button
public class UIButtonAnimatorTrigger : UIButtonBehaviour
{
    /// <summary>
    /// The animator to send trigger event to
    /// </summary>
    [InspectorTooltip("The animator to send trigger event to")]
    public Animator animator;

    /// <summary>
    /// The name of the trigger event
    /// </summary>
    [InspectorTooltip("The name of the trigger event")]
    public string trigger;

    public override void OnClick()
    {
        // A missing animator only logs a message, so a misconfigured button fails quietly.
        if (animator == null)
        {
            Debug.Log("Animator is null", this);
            return;
        }
        animator.SetTrigger(trigger);
    }
}
