/*
 * Holds the game's current state and the transitions allowed from each state. A parallel array
 * keeps one handler per state. Both arrays are indexed by the state's byte value. The machine
 * starts in Idle. ChangeState exits the old handler, then enters the new one, and Tick forwards
 * each frame to the current handler.
 */
using UnityEngine;

/// <summary>
/// Finite-state machine решающий в какой из состояний пердется игра
/// </summary>
public class GameFsm
{
	private readonly byte[][] _stateFsm;
	private readonly GameState[] _stateHandlerArray;
	private GameState _stateHandler;

	public GameFsm()
	{
		Tool.DataIntegrity.CheckNull(_stateFsm);
		Tool.DataIntegrity.CheckNull(_stateHandlerArray);

		// The arrays are sized by the enum's member count. The hard-coded indexes below must match
		// each state's numeric value, because lookups use (byte)State.
		var enumCount = Tool.Enum.GetNames<GameStates>().Length;

		#region Correct changes

		_stateFsm = new byte[enumCount][];
		_stateFsm[ 0 ] = CreateByteArray( GameStates.GameEnd, GameStates.War ); // AiMove
		_stateFsm[ 1 ] = CreateByteArray( GameStates.PlayerMove ); // AiTest
		_stateFsm[ 2 ] = CreateByteArray( GameStates.Idle ); // CloseLevel
		_stateFsm[ 3 ] = CreateByteArray( GameStates.GameEnd, GameStates.PlayerMove ); // Economy
		_stateFsm[ 4 ] = CreateByteArray( GameStates.CloseLevel ); // GameEnd
		_stateFsm[ 5 ] = CreateByteArray( GameStates.PlayerMove ); // Idle
		_stateFsm[ 6 ] = CreateByteArray( GameStates.GameEnd, GameStates.AiMove, GameStates.CloseLevel, GameStates.AiTest ); // PlayerMove
		_stateFsm[ 7 ] = CreateByteArray( GameStates.GameEnd, GameStates.Economy, GameStates.Idle ); // War

		#endregion

		#region Variables

		_stateHandlerArray = new GameState[enumCount];
		_stateHandlerArray[ 0 ] = new GameStateAiMove();
		_stateHandlerArray[ 1 ] = new GameStateAiTest();
		_stateHandlerArray[ 2 ] = new GameStateCloseLevel();
		_stateHandlerArray[ 3 ] = new GameStateEconomy();
		_stateHandlerArray[ 4 ] = new GameStateGameEnd();
		_stateHandlerArray[ 5 ] = new GameStateIdle();
		_stateHandlerArray[ 6 ] = new GameStatePlayerMove();
		_stateHandlerArray[ 7 ] = new GameStateWar();

		#endregion

		// In debug builds, a state left without a handler or transition row is reported here
		// rather than failing later on a null lookup.
		if ( Constants.DEBUG )
		{
			for ( var i = 0; i < _stateHandlerArray.Length; i++ )
			{
				if ( _stateHandlerArray[i] == null )
					LogUtils.Wtf( "no state handler for " + (GameStates) i );

				if ( _stateFsm[i] == null )
					LogUtils.Wtf( "no fsm for " + (GameStates) i );
			}
		}

		State = GameStates.Idle;
		_stateHandler = _stateHandlerArray[(byte) State];
	}

	public GameStates State { get; private set; }
	
	/// <summary>
	/// Changes the state.
	/// </summary>
	/// <param name="newState">New state.</param>
	public void ChangeState(GameStates newState)
	{
		// Re-entering the current state is ignored with a warning, so Exit and Enter do not run.
		if (State == newState)
		{
			LogUtils.LogWarning("same state '" + newState + "'");
			return;
		}

		// For example, from War only GameEnd, Economy and Idle are listed, so War to PlayerMove
		// logs an error. The change is still carried out.
		if ( !Tool.Collection.Contains( _stateFsm[(byte) State], (byte) newState ) )
			LogUtils.LogError( "can't change state from '" + State + "' to '" + newState + "'" );

		_stateHandler.Exit();
		_stateHandler = _stateHandlerArray[(byte) newState];
		// State is updated before Enter, so a handler checking Game.Fsm.State sees the new state.
		// A handler may also call ChangeState again from its own Enter.
		State = newState;
		_stateHandler.Enter();
	}

	public void Tick()
	{
		try
		{
			// Any exception from the handler is passed to LogUtils.ThrowException.
			_stateHandler.Tick();
		}
		catch (System.Exception e)
			{ LogUtils.ThrowException(e); }
	}

	/// <summary>
	/// Converts states to their byte values. For example, (GameEnd, War) gives a two-byte row.
	/// </summary>
	private static byte[] CreateByteArray(params GameStates[] states)
	{
		var result = new byte[states.Length];
		for ( var i = 0; i < states.Length; i++ )
			result[i] = (byte) states[i];
		return result;
	}
}
