/// <summary>
/// The game states that GameMaster maps to GameState objects, one for each GameState class.
/// </summary>
public enum EGameState
{
    MAIN_MENU,
    INGAME_PLAY,
    INGAME_PAUSE,
    WIN,
    LOSE
}
