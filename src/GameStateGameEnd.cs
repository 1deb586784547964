/*
 * On entry, shows the GameEnd GUI if it is not already active. It then runs the GameEnd triggers
 * as a coroutine on Game.View. No further state change is made here.
 */
using System.Collections;
using UnityEngine;

public class GameStateGameEnd : GameState
{
	private const GameStates THIS_STATES = GameStates.GameEnd;

	public override void Enter()
	{
		base.Enter();
		if ( Game.Gui.State != GuiStates.GameEnd )
			Game.Gui.ChangeState( GuiStates.GameEnd );

		Game.View.StartCoroutine(Process());
	}

	private IEnumerator Process()
	{
		#region EVENT TRIGGER
		yield return Game.View.StartCoroutine(Game.TriggerSystem.TickHandler(GameStates.GameEnd));
		if ( Game.Fsm.State != THIS_STATES )
			yield break;
		#endregion
	}
}
