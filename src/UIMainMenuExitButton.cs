/*
 * On click, fades the main menu out and quits the application 3 seconds later.
 */
using UnityEngine;

public class UIMainMenuExitButton : UIButtonBehaviour {

    public Animator cameraTransitAnimator;
    public Animator uiMainMenuTransitAnimator;
    

    public override void OnClick()
    {
        uiMainMenuTransitAnimator.SetTrigger("Fade Out");
        Invoke("ChangeStateToExit", 3);
    }

    void ChangeStateToExit() {
        Application.Quit();
    }
}
