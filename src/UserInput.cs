/*
 * Each frame, reads Unity input axes and drives two targets. Camera axes go straight into
 * CameraControl.mouseInput unless Oculus mode is on. Movement axes are capped by sneak, run or
 * walk, turned into camera space, flattened against the motor's up axis and passed to
 * CharacterMotor along with the jump press. With autoSetup on, Awake searches for the motor and
 * camera and clears autoSetup once both are found.
 */
using UnityEngine;

using FullInspector;

public class UserInput : BaseBehavior
{
    [InspectorTooltip("Oculus Rift enabled?")]
    public bool oculusEnabled;
    [InspectorTooltip("The motor to send motion control input to")]
    public CharacterMotor motor;
    [InspectorTooltip("The camera componet to send camera control input to (Oculus disabled)")]
    public CameraControl cameraControl;
    [InspectorTooltip("Camera's trasnform (for getting forward direction)")]
    public Transform cameraTranform; 
    /// <summary>
    /// Read from this object in Awake. Only the run branch uses it.
    /// </summary>
    private CharacterStamina stamina;

    [InspectorTooltip("Should the script try to detect all other non-assigned required components?")]
    public bool autoSetup = true;

    protected override void Awake()
    {
        base.Awake();
        if (autoSetup)
            SetupComponent();

        stamina = GetComponent<CharacterStamina>();
    }

    protected void Update()
    {
        // Runs before motor input each frame, and both read the axes fresh.
        UpdateCameraControlInput();
        UpdateCharacterMotorInput();
    }

    private void UpdateCameraControlInput()
    {
        if(!oculusEnabled)
            cameraControl.mouseInput = new Vector3(
                Input.GetAxis("Camera X"),
                Input.GetAxis("Camera Y"),
                Input.GetAxis("Camera Zoom"));
    }

    private void UpdateCharacterMotorInput()
    {
        //get input movement
        Vector3 movement = new Vector3(Input.GetAxis("Horizontal"), 0, Input.GetAxis("Vertical"));
        bool runInput = GetInputRun();
        bool sneakInput = GetInputSneak();

        if (sneakInput)
        {
            // Sneak wins over run and caps the length at 0.4 without changing direction. For
            // example, input (1,0,1), with magnitude about 1.41, becomes length 0.4.
            movement = movement.normalized * Mathf.Clamp(movement.magnitude, 0, 0.4f);
        }
        else if (runInput && stamina.canRun)
        {
            // Running allows full length 1 only while stamina permits; otherwise the walk cap of
            // 0.6 applies.
            movement = movement.normalized * Mathf.Clamp(movement.magnitude, 0, 1);
        }
        else //default
        {
            movement = movement.normalized * Mathf.Clamp(movement.magnitude, 0, 0.6f);
        }

        //rotate by camera
        Vector3 rotatedMovement = cameraTranform.rotation * movement;

        //calculate projected input onto ground (no slope)
        Vector3 gravityCompensatedMovement = rotatedMovement - motor.transform.up * (Vector3.Dot(rotatedMovement, motor.transform.up));
        // Removing the part along the motor's up axis keeps a tilted camera from pushing movement
        // into the ground. The result can be shorter than the cap.
        motor.inputMoveDirection = gravityCompensatedMovement;

        //jump
        motor.inputJump = Input.GetButtonDown("Jump");
    }

    //-- utilities -- 


    [InspectorButton]
    [InspectorName("Set up Component")]
    void SetupComponent()
    {
        if (!oculusEnabled)
        {
            motor = GetComponentInChildren<CharacterMotor>();
            // Searches from the parent, so this object needs a parent.
            cameraControl = transform.parent.GetComponentInChildren<CameraControl>();
            if (cameraControl != null)
                cameraTranform = cameraControl.transform;

            if (motor != null && cameraControl != null)
            {
                Debug.Log("Setup Complete - Turn off auto setup!");
                autoSetup = false;
            }
            else
                Debug.Log("Setup Fail - Please setup manually");
        }
        else
            Debug.Log("Cannot setup for Oculus Rig. Please setup manually");
    }

    private bool GetInputRun()
    {
        // The axis must exceed 0.8, so light analog presses do not count.
        return Input.GetAxis("Run") > 0.8f;
    }

    private bool GetInputSneak()
    {
        return Input.GetAxis("Sneak") > 0.8f;
    }
}
