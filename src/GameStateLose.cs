/*
 * Ends the round as a loss. The camera keeps orbiting while the player faints and loses its entity
 * rig, footsteps and motor. The listed objects appear, and the scene reloads after five seconds.
 */
using UnityEngine;

public class GameStateLose : GameState
{
    public GameObject[] toEnables;

    public override void SetUp()
    {
        // A fixed x input keeps CameraControl yawing, because disabled input no longer overwrites
        // it.
        cameraControl.mouseInput = new Vector3(1, 0, 0);
        input.enabled = false;
        cameraControl.enabled = true;

        Cursor.lockState = CursorLockMode.Locked;
        Cursor.visible = false;

        // Player components are fetched from the UserInput object.
        Animator animator = input.GetComponent<Animator>();
        if (animator != null)
            animator.SetTrigger("Faint");

        RAIN.Entities.EntityRig entityRig = input.GetComponent<RAIN.Entities.EntityRig>();
        if (entityRig != null)
            Destroy(entityRig);

        CatFootstepAudioTrigger footstep = input.GetComponent<CatFootstepAudioTrigger>();
        if (footstep != null)
            footstep.enabled = false;

        CharacterMotor motor = input.GetComponent<CharacterMotor>();
        if (motor != null)
            motor.enabled = false;

        foreach (GameObject gObj in toEnables)
        {
            gObj.SetActive(true);
        }

        Invoke("ResetStage", 5.0f);
    }

    void ResetStage()
    {
        Application.LoadLevel(Application.loadedLevel);
    }

    public override void Terminate()
    {
    }
}
