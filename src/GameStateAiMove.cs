/*
 * Runs one AI turn as a coroutine on Game.View. It advances the turn counter and waits for the
 * AiMove triggers. It stops if a trigger changed state, otherwise it ticks every country's AI and
 * moves to War.
 */
using System.Collections;

public class GameStateAiMove : GameState
{
	private const GameStates THIS_STATES = GameStates.AiMove;

	public override void Enter()
	{
		base.Enter();
		Game.View.StartCoroutine( Process() );
	}

	private IEnumerator Process()
	{
		Game.Time.NextTurn();

		yield return Game.View.StartCoroutine(Game.TriggerSystem.TickHandler(GameStates.AiMove));
		if ( Game.Fsm.State != THIS_STATES )
			yield break;

		var countryCtrls = Game.World.CountryCtrls;
		for ( var i = 0; i < countryCtrls.Length; i++ )
			countryCtrls[i].TickAi();

		Game.Fsm.ChangeState( GameStates.War );
	}
}
