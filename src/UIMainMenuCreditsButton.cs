/*
 * On click, waits 3 seconds and then enables the Graphic on creditsText to show the credits.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIMainMenuCreditsButton : UIButtonBehaviour {

    public Animator cameraTransitAnimator;
    public Animator uiMainMenuTransitAnimator;
    public GameObject creditsText;

    public override void OnClick()
    {
        Invoke("ChangeStateToCredits", 3);
    }

    void ChangeStateToCredits()
    {
        Debug.Log("CREDITS");
        // Only the Graphic is enabled. The creditsText GameObject itself must already be active.
        creditsText.GetComponent<Graphic>().enabled = true;
    }
}
