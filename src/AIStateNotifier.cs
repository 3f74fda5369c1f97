/*
 * Holds a public delegate that receives the current and next state names.
 */
using UnityEngine;

public delegate void AIStateChangeEventHandler(string current, string next);

public class AIStateNotifier : MonoBehaviour
{
    public AIStateChangeEventHandler changeEventHandler;
}
