/*
 * Base for FullInspector behaviours that locate their own required components. On Awake, while
 * autoSetup is true, it calls the subclass's SetupComponent and clears autoSetup once that reports
 * success.
 */
using FullInspector;

using UnityEngine;

public abstract class SetupableBehaviour : BaseBehavior
{
    [InspectorHeader("Component setup")]
    [InspectorTooltip("Should the script try to detect all other non-assigned required components?")]
    public bool autoSetup = true;

    protected override void Awake()
    {
        base.Awake();
        if (autoSetup)
        {
            AutoSetupComponent();
        }
    }

    /// <summary>
    /// The inspector button runs the same setup by hand.
    /// </summary>
    [InspectorButton]
    [InspectorName("Set up Component")]
    private void AutoSetupComponent()
    {
        if (SetupComponent())
        {
            Debug.Log("Setup Complete - Turn off auto setup!");
            autoSetup = false;
        }
        else
        {
            Debug.Log("Setup Fail - Please setup manually");
        }
    }

    // return if setup succeeded
    protected abstract bool SetupComponent();
}
