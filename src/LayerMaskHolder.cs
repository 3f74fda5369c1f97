using UnityEngine;

/// <summary>
/// This component holds a LayerMask. 
/// It is to fix a bug in RAIN that cannot bind a LayerMask property to a RAIN.Core.Decision.
/// So that we can control the LayerMask through the inspector.
/// 
/// </summary>
/// 
public class LayerMaskHolder : MonoBehaviour {
    /// <summary>
    /// Lets the mask be set in the inspector and read by RAIN decisions through this component.
    /// </summary>
    public LayerMask layerMask;
}
