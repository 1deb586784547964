/*
 * Handles the player's turn. With no player, it hands straight to AiMove. Otherwise it caps the
 * frame rate, shows the play GUI and runs Process. Process waits for PlayerMove triggers, prepares
 * the view and camera zoom, then arms a two-second timer. When player moves are disabled, Tick
 * uses that timer to advance to AiMove.
 */
using System.Collections;
using UnityEngine;

public class GameStatePlayerMove : GameState
{
	private const GameStates THIS_STATES = GameStates.PlayerMove;

	private TouchCameraZoom _touchCameraZoom;
	private GuiBsStatePlay _view;
	private float _timeRest;

	#region State

	public override void Enter()
	{
		base.Enter();
		if ( Game.World.Player == null )
			Game.Fsm.ChangeState(GameStates.AiMove);
		else
		{
			// The 30 fps cap applies only during this state. Exit sets it back to -1, the platform
			// default.
			Application.targetFrameRate = 30;
			if (Game.Gui.State != GuiStates.Play)
				Game.Gui.ChangeState(GuiStates.Play);

			Game.View.StartCoroutine(Process());
		}
	}

	public override void Tick()
	{
		base.Tick();
		// While triggers are working, the turn neither ends nor counts down.
		if ( Game.TriggerSystem.Work )
			return;
		if (Game.World.Player == null)
			Game.Fsm.ChangeState(GameStates.AiMove);
		else
		{
			if (!Constants.PlayerMoveEnabled)
			{
				// With the timer set to 2 at the end of Process and a frame delta of 0.5, the turn
				// ends on the fourth tick.
				_timeRest -= Game.Time.DeltaTime;
				if ( _timeRest <= 0f )
					Game.Fsm.ChangeState(GameStates.AiMove);
			}
		}
	}

	public override void Exit()
	{
		base.Exit();
		Application.targetFrameRate = -1;
		// Exit can run before Process finished its setup; in that case the zoom handler is null
		// and there is nothing more to undo.
		if (_touchCameraZoom == null)
			return;

		_touchCameraZoom.UnsubscribeEvent();
		_touchCameraZoom = null;
	}

	private IEnumerator Process()
	{
		#region EVENT TRIGGER

		yield return Game.View.StartCoroutine(Game.TriggerSystem.TickHandler(GameStates.PlayerMove));
		// A trigger may have moved the machine elsewhere. Setup is then skipped.
		if ( Game.Fsm.State != THIS_STATES )
			yield break;

		#endregion

		Game.World.Player.Resources.SetFarmersToSoldiersOnPrevValue();

		// The cast throws unless the active GUI state handler is a GuiBsStatePlay.
		_view = (GuiBsStatePlay)Game.Gui.StateHandler;
		_view.UpdateManagerData();

		_touchCameraZoom = new TouchCameraZoom();
		_touchCameraZoom.SubscribeEvent();

		_view.ShowGameWindow();

		var playerRes = Game.World.Player.Resources;
		// The economy stats window is shown only when the game is not marked as started and both
		// flags allow it. Otherwise the started mark is cleared.
		if ( !Game.IsStarted )
		{
			if ( Constants.ShowEconomyStatsWindow && Constants.PlayerMoveEnabled)
			{
				playerRes.ProcessEconomyStatsDone();
				_view.ShowEconomyStatsWindow(playerRes.EcoStatsSoldiers, playerRes.EcoStatsFarmers, playerRes.EcoStatsFood, playerRes.EcoStatsStarve);
			}
		}
		else
		{
			Game.ResetStarted();
		}

		#region Economy Stats Calc

		playerRes.ProcessEconomyStats();

		#endregion

		_timeRest = 2f;
	}	
	#endregion

}
