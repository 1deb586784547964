/// <summary>
/// Состояние для редактора уровня
/// </summary>
public class GameStateEditor : GameState
{
}
