/*
 * Keeps this object at a fixed offset from parentObject. The offsets are captured when tying is
 * switched on, and LateUpdate reapplies them each frame after other movement has run.
 */
using FullInspector;
using UnityEngine;

public class TieToObject : BaseBehavior
{
    [InspectorTooltip("Transform this object relatively to the parent object")]
    public Transform parentObject;
    [InspectorName("Tie Position")]
    public bool tiePositionAtStart;
    [InspectorName("Tie Horizontal Rotation")]
    public bool tieRotationAtStart;

    private bool tiePosition;
    private bool tieRotation;

    private Vector3 deltaPosition;
    private float deltaRotationY;

    protected override void Awake()
    {
        base.Awake();

        TiePosition(tiePositionAtStart);
        TieRotation(tieRotationAtStart);
    }

    protected void LateUpdate()
    {
        if (tiePosition)
        {
            transform.position = parentObject.position + deltaPosition;
        }

        // Only the Y euler angle follows the parent, while X and Z keep this object's own values.
        if (tieRotation)
        {
            Vector3 eulerAngles = transform.eulerAngles;
            eulerAngles.y = parentObject.eulerAngles.y + deltaRotationY;
            transform.eulerAngles = eulerAngles;
        }
    }

    public void TiePosition(bool tiePosition = true)
    {
        this.tiePosition = tiePosition;
        // The offset is recaptured even when untying. For example, with this object at (2,0,0) and
        // the parent at (1,0,0), the offset is (1,0,0).
        deltaPosition = transform.position - parentObject.position;
    }

    public void TieRotation(bool tieRotation = true)
    {
        this.tieRotation = tieRotation;
        deltaRotationY = transform.eulerAngles.y - parentObject.eulerAngles.y;
    }
}
