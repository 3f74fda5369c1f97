using UnityEngine;

//Simple class that set some GameObject active and disable others when the UI.Button is clicked
public class UIButtonSetActiveObjects : UIButtonBehaviour
{
    public GameObject[] toEnables;
    public GameObject[] toDisables;

    public override void OnClick()
    {
        // Objects are enabled before others are disabled, so an object in both lists ends up
        // inactive.
        foreach (GameObject go in toEnables){
            go.SetActive(true);
        }
        foreach (GameObject go in toDisables)
        {
            go.SetActive(false);
        }
    }

}
