/*
 * Entering play enables input and camera control and has CursorLock lock and hide the cursor. It
 * also activates the listed objects and clears Sit on active cat animators. Leaving does nothing.
 */
using UnityEngine;

public class GameStateInGamePlay : GameState
{
    public GameObject[] toEnables;
    public Animator[] catAnimators;

    public override void SetUp()
    {
        input.enabled = true;
        cameraControl.enabled = true;

        cursorLock.lockMode = CursorLockMode.Locked;
        cursorLock.visibility = false;

        foreach (GameObject gObj in toEnables)
        {
            gObj.SetActive(true);
        }

        foreach(Animator catAnimator in catAnimators)
        {
            if (catAnimator.isActiveAndEnabled)
                catAnimator.SetBool("Sit", false);
        }
    }

    public override void Terminate()
    {
    }
}
