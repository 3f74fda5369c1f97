/*
 * Pauses by disabling input and the camera, locking and hiding the cursor, and setting timeScale
 * to 0. Terminate restores 1.
 */
using UnityEngine;

public class GameStateInGamePause : GameState
{
    public override void SetUp()
    {
        input.enabled = false;
        cameraControl.enabled = false;

        Cursor.lockState = CursorLockMode.Locked;
        Cursor.visible = false;

        Time.timeScale = 0;
    }

    public override void Terminate()
    {
        Time.timeScale = 1;
    }
}
