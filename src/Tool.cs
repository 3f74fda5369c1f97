/*
 * Tests whether the object's layer bit is set in the mask.
 */
using UnityEngine;

public static class Tool
{
    public static bool IsInLayerMask(GameObject obj, LayerMask mask)
    {
        return (mask.value & (1 << obj.layer)) != 0;
    }
}
