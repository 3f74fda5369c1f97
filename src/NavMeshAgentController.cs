/*
 * Changes the NavMeshAgent's speed, angular speed and acceleration each time the AIStateNotifier
 * reports a new AI state. It uses the NavMeshAgentSetup entry whose aiStateName matches that
 * state.
 */
using UnityEngine;

//Map AI states to NavMeshAgent properties and change their values accordingly
[SelectionBase]
public class NavMeshAgentController : SetupableBehaviour {
    public NavMeshAgent agent;

    public NavMeshAgentSetup[] agentSetups;

    protected override void Awake()
    {
        base.Awake();

        AIStateNotifier notifier = GetComponent<AIStateNotifier>();
        if (notifier == null)
        {
            Debug.LogWarning("Cannot find the AI Notifier", this);
            // Without a notifier no setups are ever applied, and the agent keeps its own values.
            return;
        }
        notifier.changeEventHandler += OnAIStateChange;
    }

    protected void OnAIStateChange(string current, string next)
    {
        foreach (NavMeshAgentSetup setup in agentSetups)
        {
            // Only the incoming state is matched. The first matching entry wins, and states with
            // no entry leave the agent unchanged.
            if(setup.aiStateName == next)
            {
                DuplicateSetup(setup);
                break;
            }
        }
    }

    protected override bool SetupComponent()
    {
        agent = GetComponent<NavMeshAgent>();

        // Reports whether a NavMeshAgent was found on this object.
        return agent != null;
    }

    /// <summary>
    /// Copies only these three values. The setup's state name is not used here.
    /// </summary>
    private void DuplicateSetup(NavMeshAgentSetup setup)
    {
        agent.speed = setup.speed;
        agent.angularSpeed = setup.angularSpeed;
        agent.acceleration = setup.acceleration;
    }
}

[System.Serializable]
public class NavMeshAgentSetup
{
    public string aiStateName;
    public float speed;
    public float angularSpeed;
    public float acceleration;
}
