using System.Collections;

public class GameStateEconomy : GameState
{
	private const GameStates THIS_STATES = GameStates.Economy;

	public override void Enter()
	{
		base.Enter();
		Game.View.StartCoroutine( Working() );
	}

	#region Event System

	private IEnumerator Working()
	{
		yield return Game.View.StartCoroutine(Game.TriggerSystem.TickHandler(GameStates.Economy));
		if ( Game.Fsm.State != THIS_STATES )
			yield break;

		var countryControllers = Game.World.CountryCtrls;
		for ( var i = 0; i < countryControllers.Length; i++ )
			countryControllers[i].TickEconomy();

		/*-------------------- REMOVE COUNTRIES --------------------*/

		var playerFailed = false;

		// удаление стран, которые не имеют земли
		var csidHashset = Game.World.CoreRemoveEmptyCountriesStep1();
		// удаление стран, без земли, но которые имеют ракеты
		yield return Game.View.StartCoroutine(Game.World.CoreRemoveEmptyCountriesStep2_Gui(csidHashset));
		Game.Static.HashSetPool.Push<int>(ref csidHashset);
		// проверяем ники без земли, что бы выбросить их из списка
		for ( var i = 0; i < Game.World.CountryCtrls.Length; )
		{
			var country = Game.World.CountryCtrls[i];
			if ( country.IsDead() )
			{
				// помечаем, что это игрок провалил миссию
				playerFailed |= country == Game.World.Player;

				Game.RemoveDeadCountry( country.LandId );
			}
			else
				i++;
		}

		// после удаление мы должны обновить ссылки у соседей, что бы они удалили врагов из забора атаки
		for ( var i = 0; i < Game.World.CountryCtrls.Length; i++ )
			Game.World.CountryCtrls[i].RefreshNeighbours();

		// Bonuses are skipped on turn 0 and when the player has lost; the coroutine waits each
		// frame until they finish.
		if ( Game.Time.Turn > 0 && !playerFailed )
		{
			Game.Static.BonusSystem.Tick();
			if ( !Game.Static.BonusSystem.Done )
				while ( !Game.Static.BonusSystem.Done )
					yield return null;
		}

		// Losing the player's country ends the game; otherwise the player moves next.
		Game.Fsm.ChangeState(playerFailed ? GameStates.GameEnd : GameStates.PlayerMove);
	}

	#endregion
}
