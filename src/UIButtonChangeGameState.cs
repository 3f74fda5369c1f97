using UnityEngine;
using FullInspector;

//Class to make this class change game state when user click on the button
//Need to attached to a gameobject with a UI.Button with it
public class UIButtonChangeGameState : UIButtonBehaviour
{

    [InspectorTooltip("The next state to change to")]
    public EGameState targetState;

    public override void OnClick()
    {
        // Hands the chosen state to GameMaster; nothing here checks whether the change makes
        // sense.
        GameMaster.instance.ChangeState(targetState);
    }
}
