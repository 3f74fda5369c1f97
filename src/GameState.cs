/*
 * Base class for the states GameMaster switches between. SetUp runs on entering and Terminate on
 * leaving. Setup finds the shared UserInput, CursorLock and CameraControl that each state toggles.
 */
using UnityEngine;

public abstract class GameState : SetupableBehaviour
{
    public UserInput input;
    public CursorLock cursorLock;
    public CameraControl cameraControl;

    public abstract void SetUp();
    public abstract void Terminate();

    protected override bool SetupComponent()
    {
        input = FindObjectOfType<UserInput>();
        cursorLock = FindObjectOfType<CursorLock>();
        cameraControl = FindObjectOfType<CameraControl>();

        return input != null && cursorLock != null && cameraControl != null;
    }
}
