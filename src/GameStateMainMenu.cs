/*
 * Shows the main menu with input and camera disabled and the cursor locked and hidden. Leaving the
 * state hides the menu.
 */
using UnityEngine;

public class GameStateMainMenu : GameState
{
    public GameObject uiMainMenu;

    public override void SetUp()
    {
        input.enabled = false;
        cameraControl.enabled = false;

        cursorLock.lockMode = CursorLockMode.Locked;
        cursorLock.visibility = false;

        uiMainMenu.SetActive(true);
    }

    public override void Terminate()
    {
        uiMainMenu.SetActive(false);
    }
}
