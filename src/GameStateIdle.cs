/// <summary>
/// Состояние в котором игра не запущена
/// </summary>
public class GameStateIdle : GameState
{
}
