using UnityEngine;

/// <summary>
/// Component that only carries an AIStateChangeEventHandler reference.
/// </summary>
public class AIStateNotifier : MonoBehaviour
{
    public AIStateChangeEventHandler changeEventHandler;
}
