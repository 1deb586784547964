/// <summary>
/// Hides the GUI, closes the game, resets the machine to Idle and loads _Main.
/// </summary>
public class GameStateCloseLevel : GameState
{
	public override void Enter()
	{
		base.Enter();

		Game.Gui.ChangeState(GuiStates.Off);
		Game.CloseGame();
		Game.Fsm.ChangeState(GameStates.Idle);

		SceneLoader.Load("_Main");
	}
}
