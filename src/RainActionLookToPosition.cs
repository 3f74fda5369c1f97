/*
 * Turns the body toward a target point and reports success once it faces that point. Start caches
 * the NavMeshAgent. Each Execute resolves the target from a Vector3 or GameObject in working
 * memory. It then drives a LookAtPosition component on the agent, adding that component if needed,
 * and returns RUNNING until the facing error drops below 5 degrees. Stop disables the component so
 * the turning ends with the action.
 */
using RAIN.Action;
using RAIN.Representation;
using UnityEngine;

[RAINAction("Movement/Look at position")]
public class RainActionLookToPosition : RAINAction {
    public Expression lookAtTarget;
    NavMeshAgent agent;

    public RainActionLookToPosition() { }

	public override void Start(RAIN.Core.AI ai)
	{
		base.Start (ai);
        agent = ai.Body.GetComponent<NavMeshAgent>();
	}
	
	public override RAINAction.ActionResult Execute(RAIN.Core.AI ai)
	{
        if (agent == null)
        {
            Debug.LogWarning("NavMeshAgent canot be found", ai.Body);
            return RAINAction.ActionResult.FAILURE;
        }

        if (!lookAtTarget.IsValid)
        {
            Debug.LogWarning("Target is invalid", ai.Body);
            return RAINAction.ActionResult.FAILURE;
        }

        //Decode the target
        Vector3 target;
        // The target is read again on every tick, so a moving GameObject is tracked while the
        // action runs.
        if (ai.WorkingMemory.GetItemType(lookAtTarget.VariableName) == typeof(Vector3))
            target = ai.WorkingMemory.GetItem<Vector3>(lookAtTarget.VariableName);
        else if (ai.WorkingMemory.GetItemType(lookAtTarget.VariableName) == typeof(GameObject))
        {
            GameObject go = ai.WorkingMemory.GetItem<GameObject>(lookAtTarget.VariableName);
            target = go.transform.position;
        } else
        {
            Debug.LogWarning("Unrecognized target variable type", ai.Body);
            return RAINAction.ActionResult.FAILURE;
        }

        LookAtPosition component = agent.GetComponent<LookAtPosition>();
        if (component == null)
        {
            component = agent.gameObject.AddComponent<LookAtPosition>();
        }

        component.enabled = true;
        // The turn rate comes from the agent's angular speed, so rotation here matches the agent's
        // normal steering speed.
        component.angularSpeed = agent.angularSpeed;
        component.target = target;

        // The angle is taken between full 3D vectors, so any height difference between the body
        // and the target is part of the 5 degree check.
        if (Vector3.Angle(agent.transform.forward, target - agent.transform.position) < 5) {
            return RAINAction.ActionResult.SUCCESS;
        }

        return RAINAction.ActionResult.RUNNING;
	}

	public override void Stop(RAIN.Core.AI ai)
	{
		base.Stop (ai);

        if (agent == null)
            return;

        LookAtPosition component = agent.GetComponent<LookAtPosition>();
        if (component != null)
            component.enabled = false;
	}
}
