/// <summary>
/// Game phases. GameFsm indexes its tables by value and levels save them, so the order is fixed.
/// </summary>
public enum GameStates
{
    AiMove,
    AiTest,
    CloseLevel,
    Economy,
    GameEnd,
    Idle,
    PlayerMove,
    War
}
