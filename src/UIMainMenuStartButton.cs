/*
 * On click, fires the start trigger on each active camera animator and fades out the menu. Three
 * seconds later it switches the GameMaster to INGAME_PLAY, disables those animators and shows the
 * HUD.
 */
using UnityEngine;

public class UIMainMenuStartButton : UIButtonBehaviour {

    public Animator[] cameraTransitAnimator;
    public Animator uiMainMenuTransitAnimator;

    public override void OnClick()
    {
        foreach(Animator animator in cameraTransitAnimator)
        {
            // Inactive animators are skipped both here and when they are turned off later.
            if (animator.isActiveAndEnabled)
            {
                animator.SetTrigger("Start Game Trigger");
            }
        }
        uiMainMenuTransitAnimator.SetTrigger("Fade Out");
        // The 3-second delay lets the fade and camera move play before gameplay begins.
        Invoke("ChangeStateToPlay", 3);
    }

    void ChangeStateToPlay()
    {
        GameMaster.instance.ChangeState(EGameState.INGAME_PLAY);
        foreach (Animator animator in cameraTransitAnimator)
        {
            if (animator.isActiveAndEnabled)
            {
                animator.enabled = false;
            }
        }

        // The HUD is looked up by its object name "HUD", so renaming that object stops ShowUI from
        // being called.
        GameObject myTargetObjekt = GameObject.Find("HUD");    // Find the GameObject named "HUD"
        if (myTargetObjekt != null)                           // If found
        {
            HUD_Script hud =  myTargetObjekt.GetComponent<HUD_Script>(); //Get the HUD Script.
            hud.ShowUI();
        } else {
            Debug.Log("Cannot find HUD GameObject");
        }
        
    }

}
