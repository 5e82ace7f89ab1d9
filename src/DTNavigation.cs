public enum GAMESTATE
{
    HOME_SCREEN,
    LEADER_BOARD_SCREEN
}

/// <summary>
/// Which screen the player is on. The back key of each screen checks it.
/// </summary>
public class DTNavigation
{
    public GAMESTATE _gameState = GAMESTATE.HOME_SCREEN;
}
