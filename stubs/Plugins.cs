// Stand-ins for the plug-ins that the game's scripts use, written from their callers:
// FullInspector (the inspector plug-in: BaseBehavior and its attributes), the engine's standard
// CharacterMotor script, and the headset SDK's OVRManager (a device: the host sets the head pose).
using System;
using UnityEngine;

namespace FullInspector
{
    public class BaseBehavior : MonoBehaviour
    {
        protected virtual void Awake() { }
    }

    public class InspectorTooltipAttribute : Attribute { public InspectorTooltipAttribute(string tooltip) { } }
    public class InspectorHeaderAttribute : Attribute { public InspectorHeaderAttribute(string header) { } }
    public class InspectorCommentAttribute : Attribute { public InspectorCommentAttribute(string comment) { } }
    public class InspectorNameAttribute : Attribute { public InspectorNameAttribute(string name) { } }
    public class InspectorButtonAttribute : Attribute { }
}

public class CharacterMotorMovement
{
    public float maxForwardSpeed = 3, gravity = 10, jumpSpeed = 4;
    public Vector3 velocity;
}

// Each frame it moves its transform by inputMoveDirection x maxForwardSpeed; a jump on the ground leaves it
// with jumpSpeed upward and sends "OnJump", and gravity brings it back to that height, sending "OnLand".
public class CharacterMotor : MonoBehaviour
{
    public Vector3 inputMoveDirection;
    public bool inputJump;
    public bool grounded = true;
    public CharacterMotorMovement movement = new CharacterMotorMovement();
    float groundHeight;

    public bool IsGrounded() { return grounded; }

    protected void Update()
    {
        Vector3 velocity = inputMoveDirection * movement.maxForwardSpeed;
        velocity.y = movement.velocity.y;
        if (inputJump && grounded)
        {
            grounded = false;
            groundHeight = transform.position.y;
            velocity.y = movement.jumpSpeed;
            gameObject.SendMessage("OnJump");
        }
        if (!grounded)
            velocity.y -= movement.gravity * Time.deltaTime;
        movement.velocity = velocity;
        transform.position += velocity * Time.deltaTime;
        if (!grounded && transform.position.y <= groundHeight)
        {
            transform.position = new Vector3(transform.position.x, groundHeight, transform.position.z);
            movement.velocity.y = 0;
            grounded = true;
            gameObject.SendMessage("OnLand");
        }
    }
}

public struct OVRPose
{
    public Quaternion orientation;
}

public class OVRDisplay
{
    public OVRPose headPose = new OVRPose { orientation = Quaternion.identity };

    public OVRPose GetHeadPose() { return headPose; }
}

public static class OVRManager
{
    public static OVRDisplay display = new OVRDisplay();
}
