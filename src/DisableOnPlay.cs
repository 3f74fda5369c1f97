/*
 * Deactivates its own GameObject when Start runs, hiding it during play.
 */
using UnityEngine;

public class DisableOnPlay : MonoBehaviour
{
    protected void Start()
    {
        gameObject.SetActive(false);
    }
}
