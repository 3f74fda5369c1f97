/*
 * Each LateUpdate, copies the rotation of the camera found at setup onto this object. It matches
 * the camera's orientation rather than aiming at the camera's position.
 */
using UnityEngine;

/// <summary>
/// Rotate this GameObject to face the main camera's rotation
/// </summary>
public class RotateToFaceObject : SetupableBehaviour
{
    public Transform target;

    protected void LateUpdate()
    {
        if (target != null)
        {
            transform.rotation = target.rotation;
        }
        else
        {
            // Disabling here logs the warning once instead of on every frame.
            Debug.LogWarning("No target found. Deactivate RotateToFaceObject script", this);
            enabled = false;
        }
    }

    protected override bool SetupComponent()
    {
        // Falls back to an object tagged "Template Camera" when no object is tagged MainCamera.
        GameObject maingGO = GameObject.FindWithTag("MainCamera");
        if (maingGO == null)
        {
            maingGO = GameObject.FindWithTag("Template Camera");
        }

        if(maingGO != null)
        {
            target = maingGO.transform;
        }

        return target != null;
    }
}
