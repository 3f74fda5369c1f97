using UnityEngine;
using FullInspector;
using System.Collections.Generic;
using System;

public class GameMaster : BaseBehavior 
{
    public static GameMaster instance;

    [InspectorTooltip("Map the game state to its type. This list should contains all EGameState type.")]
    public Dictionary<EGameState, GameState> gameStates;
    [InspectorTooltip("Select the default game state")]
    public EGameState initialEState;
	private GameState currentState;

    public bool isInGamePlay()
    {
        // Compares the GameObject name, so renaming the play state object makes this return false.
        if (currentState.name.Equals("In game Play State"))
            return true;

        return false;
    }

	#region Public Methods
    /// <summary>
    /// Change the current game state to target's game state
    /// </summary>
    /// <param name="targetEState">Target game state in EGameState</param>
	public void ChangeState(EGameState targetEState)
	{
        // A missing mapping is logged and leaves the current state running.
        GameState targetState = GetGameState(targetEState);
		//Check to make sure the target state belongs to target game state list
        if (targetState == null)
		{
            Debug.LogError(targetEState + " is invalid. This should not happen", this);
			return;
		}
		
        // The old Terminate runs before the new SetUp, so leaving pause restores time scale first.
        if(currentState != null)
		    currentState.Terminate();
		
        targetState.SetUp();
		
        currentState = targetState;
	}
	#endregion
	
	protected override void Awake()
	{
		base.Awake();
        // Only the first GameMaster becomes the instance, and later ones remove themselves.
        if (instance == null)
            instance = this;
        else
            Destroy(this);

		// An incomplete mapping logs an error and removes this component.
		if(!CheckGameStatesValid())
			Destroy(this);
	}
	
	protected void Start()
	{
		ChangeState(initialEState);
	}
	
	protected void OnDestroy()
	{
        if (instance == this)
            instance = null;
	}

    /// <summary>
    /// Every EGameState value must map to a non-null state.
    /// </summary>
    private bool CheckGameStatesValid()
	{
        //Check each game status in EGameState to make sure they are not null in this game state mapping
        foreach (EGameState eState in Enum.GetValues(typeof(EGameState)))
		{
            GameState gameState = GetGameState(eState);
            if (gameState == null)
			{
                Debug.LogError(eState + " missing. Game States dictionary is not completely set up.", this);
				return false;
			}
		}
		
		return true;
    }

    private GameState GetGameState(EGameState eState)
    {
        GameState gameState;

        if (!gameStates.TryGetValue(eState, out gameState))
            return null;

        return gameState;
    }
}
