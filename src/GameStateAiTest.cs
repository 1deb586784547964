/// <summary>
/// Turns the GUI off, saves to the AI-test file, selects it, closes the game and loads Battle.
/// </summary>
public class GameStateAiTest : GameState
{
	public override void Enter()
	{
		base.Enter();

		Game.Gui.ChangeState(GuiStates.Off);
		Game.SaveGameToFile(Constants.SAVES_AI_TEST_FULLNAME);

		MainGameSettings.Instance.Fullname = Constants.SAVES_AI_TEST_FULLNAME;
		Game.CloseGame();
		SceneLoader.Load("Battle");
	}
}
