/*
 * Runs one war phase as a chain of coroutines. After trigger ticks, it saves the camera, groups
 * rebel and war groups by the country they attack, and plays rebel attacks and then war attacks.
 * War attacks run as cross attacks between groups fighting each other, then fort attacks, then
 * land capture. It then applies results on every country and destroys the groups. If the player
 * survived, it shows declare-war and peace windows and ticks those policies, and finally picks the
 * next game state. The two defender dictionaries are built once in Process and passed down, and
 * emptied war groups are removed from their lists while the phase runs.
 */
using System.Collections;
using System.Collections.Generic;
using static Tool;
using UnityEngine;

public class GameStateWar : GameState
{
	// Fields
	private const GameStates THIS_STATES = GameStates.War;
	/// <summary>
	/// War GUI handler cast in Enter. The declare and peace steps use it to open windows and then
	/// poll their visibility until the player closes them.
	/// </summary>
	private GuiBsStateWar _view;
	/// <summary>
	/// Camera position saved before any animation and restored after each phase. It is Vector3.zero
	/// when there is no player.
	/// </summary>
	private Vector3 _camPosOriginal;
	/// <summary>
	/// Orthographic size saved with the position and restored with it. It is 0 when there is no
	/// player.
	/// </summary>
	private float _camZoomOriginal;


	// Constructors
	public GameStateWar()
		: base()
	{ }


	// Public Methods
	public override void Enter()
	{
		base.Enter();

		// Only switch the GUI when it is not already in War, so an existing War handler is kept.
		if (Game.Gui.State != GuiStates.War)
		{
			Game.Gui.ChangeState(GuiStates.War);
		}

		// The cast requires the War GUI state's handler to be a GuiBsStateWar, and throws
		// InvalidCastException otherwise.
		_view = (GuiBsStateWar)Game.Gui.StateHandler;

		// CoreChangeState is only reached through Process, so without a GUI this class never moves
		// the FSM on.
		if (Constants.GameWithGui)
		{
			Game.View.StartCoroutine(this.Process());
		}
	}


	private IEnumerator Process()
	{
		// Triggers run to completion first, and they may change the FSM state.
		yield return Game.View.StartCoroutine(Game.TriggerSystem.TickHandler(THIS_STATES));

		// A trigger left the War state, so the whole phase is abandoned before any camera or group
		// work.
		if (Game.Fsm.State != GameStates.War)
		{
			yield break;
		}

		// While the screen is blacked out, the position reported without the black screen is
		// stored instead of the transform position.
		_camPosOriginal = Game.World.Player != null ? (CameraCtrl.Instance.IsBlackScreen() ? CameraCtrl.Instance.GetPositionWithoutBlackScreen() : CameraCtrl.Instance.CachedTransform.position) : Vector3.zero;
		_camZoomOriginal = Game.World.Player != null ? CameraCtrl.Instance.CachedCamera.orthographicSize : 0;

		// Groups are collected once here. Those same dictionaries are fought, trimmed and finally
		// destroyed further down.
		var rebelGroupListByDefender = GetRebelGroupListByDefender();
		var warGroupListByDefender = GetWarGroupListByDefender();

		// Wait for any running camera move so the saved values are not overwritten mid-flight.
		while (CameraCtrl.Instance.IsWorking)
		{
			yield return null;
		}

		// Only battles touching the player's country or one of its neighbours are animated.
		// Without a player the set is empty and no battle animates.
		var csidHashSetToAnimate = new HashSet<int>(Game.World.Player != null ? Game.World.GetNeighbourCountryLandIdArray(Game.World.Player.LandId) : new int[] { });

		if (Game.World.Player != null)
		{
			csidHashSetToAnimate.Add(Game.World.Player.LandId);
		}

		// Rebels attack before war groups, so war attacks see map cells already changed by rebels.
		yield return Game.View.StartCoroutine(this.ProcessRebelAttack(rebelGroupListByDefender, csidHashSetToAnimate));
		yield return Game.View.StartCoroutine(this.ProcessWarAttack(warGroupListByDefender, csidHashSetToAnimate));

		yield return CameraCtrl.Instance.MoveAndZoomTo(_camPosOriginal, _camZoomOriginal, false);

		// Core attack results are applied to every country only after all animations have
		// finished.
		CoreTickAttackResult();

		// destroy war and rebel groups
		CoreDestroyWarGroup(warGroupListByDefender);
		// Both passes call DestroyCtrl only on groups still held in the lists.
		CoreDestroyRebelGroup(rebelGroupListByDefender);

		// The Wrapper carries a result out of the coroutine. Values[0] is read as the
		// player-failed flag.
		var wrapper = new Wrapper();
		yield return Game.View.StartCoroutine(Game.World.ProcessRemovingEmptyCountries(wrapper));
		// An unboxing cast; a missing or non-bool value throws.
		var playerFailed = (bool)wrapper.Values[0];

		Game.World.RefreshSaveDataAndNeighbour();

		// Declarations are shown and ticked only when the player survived removal of empty
		// countries.
		if (playerFailed == false)
		{
			yield return Game.View.StartCoroutine(this.ProcessDeclareWar());
			yield return CameraCtrl.Instance.MoveAndZoomTo(_camPosOriginal, _camZoomOriginal, false);
			CoreTickDeclareWar();
		}

		if (playerFailed == false)
		{
			yield return Game.View.StartCoroutine(this.ProcessDeclarePeace());
			yield return CameraCtrl.Instance.MoveAndZoomTo(_camPosOriginal, _camZoomOriginal, false);
			CoreTickDeclarePeace();
		}

		// Runs after every window has closed, because each window loop waits on visibility.
		CoreChangeState(playerFailed);
	}


	private IEnumerator ProcessRebelAttack(Dictionary<LandscapeCountryCtrl, List<RebelGroup>> rebelGroupListByDefender, ICollection<int> csidHashSetToAnimate)
	{
		if (Constants.DEBUG_LOG_WAR)
		{
			LogUtils.Log("--- --- --- Process rebel attack START --- --- ---");
		}

		// Each defender is handled once, with all its rebel groups passed in a single
		// PlayAttackForLand call.
		foreach (var pair in rebelGroupListByDefender)
		{
			LandscapeCountryCtrl defender = pair.Key;

			if (Constants.DEBUG_LOG_WAR)
			{
				LogUtils.Log("--- --- --> " + defender.LandName);
			}

			var attackerList = pair.Value;

			// Copies the list into a base-typed array for the params parameter of
			// PlayAttackForLand.
			BattleGroupBase[] bgArray = new BattleGroupBase[attackerList.Count];
			for (int i = 0; i < attackerList.Count; ++i)
			{
				bgArray[i] = attackerList[i];
			}

			yield return Game.View.StartCoroutine(PlayAttackForLand(defender, csidHashSetToAnimate, bgArray));
		}

		if (Constants.DEBUG_LOG_WAR)
		{
			LogUtils.Log("--- --- --- Process rebel attack END --- --- ---");
		}
	}


	private IEnumerator ProcessWarAttack(Dictionary<LandscapeCountryCtrl, List<WarGroup>> groupListByDefender, ICollection<int> csidHashSetToAnimate)
	{
		if (Constants.DEBUG_LOG_WAR)
		{
			LogUtils.Log("--- --- --- Process attack START --- --- ---");
		}

		foreach (var pair in groupListByDefender)
		{
			var defender = pair.Key;

			if (Constants.DEBUG_LOG_WAR)
			{
				LogUtils.Log("--- --- --> " + defender.LandName);
			}

			// Cross fights may remove groups from pair.Value, and may also remove groups from
			// other defenders' lists.
			yield return Game.View.StartCoroutine(ProcessCrossAttack(defender, csidHashSetToAnimate, pair.Value, groupListByDefender));

			// Every attacker on this land died in cross fights, so there is nothing left to play.
			if (pair.Value.Count == 0)
			{
				continue;
			}

			// The fort fight removes any group it drops to zero power.
			yield return Game.View.StartCoroutine(ProcessFortAttack(defender, csidHashSetToAnimate, pair.Value, groupListByDefender));

			if (pair.Value.Count == 0)
			{
				continue;
			}

			{
				// A group whose attack pivot is no longer in its defender's land is dropped unless
				// FixedPivotAttack can move the pivot onto a shared border cell. Earlier captures
				// this phase can reassign that cell. The index only advances when the group is
				// kept.
				int index = 0;
				while (index < pair.Value.Count)
				{
					int defenderLandId = Game.MapCore.GetLandId(pair.Value[index].AttackPivot);
					if (defenderLandId != pair.Value[index].DefenderLandId && FixedPivotAttack(pair.Value[index]) == false)
					{
						pair.Value.RemoveAt(index);
					}
					else
					{
						index++;
					}
				}
			}

			BattleGroupBase[] bgArray = new BattleGroupBase[pair.Value.Count];
			for (int i = 0; i < pair.Value.Count; ++i)
			{
				bgArray[i] = pair.Value[i];
			}

			yield return Game.View.StartCoroutine(PlayAttackForLand(defender, csidHashSetToAnimate, bgArray));
		}

		if (Constants.DEBUG_LOG_WAR)
		{
			LogUtils.Log("--- --- --- Process attack END --- --- ---");
		}
	}


	/// <summary>
	/// Applies the attack results on every country after the animations.
	/// </summary>
	private void CoreTickAttackResult()
	{
		for (int i = 0; i < Game.World.CountryCtrls.Length; ++i)
		{
			Game.World.CountryCtrls[i].TickAttackResult();
		}
	}


	private void CoreDestroyRebelGroup(Dictionary<LandscapeCountryCtrl, List<RebelGroup>> rebelGroupListByDefender)
	{
		foreach (var pair in rebelGroupListByDefender)
		{
			for (int i = 0; i < pair.Value.Count; ++i)
			{
				pair.Value[i].DestroyCtrl();
			}
		}
	}


	private void CoreDestroyWarGroup(Dictionary<LandscapeCountryCtrl, List<WarGroup>> warGroupListByDefender)
	{
		foreach (var pair in warGroupListByDefender)
		{
			for (int i = 0; i < pair.Value.Count; ++i)
			{
				pair.Value[i].DestroyCtrl();
			}
		}
	}


	private void CoreTickDeclareWar()
	{
		for (int i = 0; i < Game.World.CountryCtrls.Length; ++i)
		{
			Game.World.CountryCtrls[i].TickDeclareWar();
		}
	}


	private void CoreTickDeclarePeace()
	{
		for (int i = 0; i < Game.World.CountryCtrls.Length; ++i)
		{
			Game.World.CountryCtrls[i].TickDeclarePeace();
		}
	}


	/// <summary>
	/// Player failure ends the game. Any country count other than one goes on to Economy. With one
	/// country and a player, a Defeat mark becomes Victory and the game ends. With one country and
	/// no player, no state change is made.
	/// </summary>
	private void CoreChangeState(bool playerFailed)
	{
		if (playerFailed == true)
		{
			Game.Fsm.ChangeState(GameStates.GameEnd);
			return;
		}

		// A count of zero also takes this branch.
		if (Game.World.CountryCtrls.Length != 1)
		{
			Game.Fsm.ChangeState(GameStates.Economy);
			return;
		}

		if (Game.World.Player != null)
		{
			if (Game.MarkEndType == MarkEndType.Defeat)
			{
				Game.SetGameMarkEnd(MarkEndType.Victory);
			}

			Game.Fsm.ChangeState(GameStates.GameEnd);
			return;
		}
	}


	private IEnumerator ProcessDeclareWar()
	{
		// Without a player there is no window to show; the declarations are still ticked.
		if (Game.World.Player == null)
		{
			yield break;
		}

		int playerLandId = Game.World.Player.LandId;

		for (int i = 0; i < Game.World.CountryCtrls.Length; ++i)
		{
			// Looks for countries that declared war on the player without the player having
			// declared war on them in return.
			LandscapeCountryCtrl countryCtrl = Game.World.CountryCtrls[i];
			var groupLandId = countryCtrl.LandId;

			if (playerLandId == countryCtrl.LandId)
			{
				continue;
			}

			if (countryCtrl.Policy.IsDeclareWar(playerLandId) == false)
			{
				continue;
			}

			// When the war is mutual, no window is shown for it.
			if (Game.World.GetCountry(playerLandId, true).Policy.IsDeclareWar(countryCtrl.LandId) == true)
			{
				continue;
			}

			var declareGroup = countryCtrl.Policy.GetDeclareWarGroup(playerLandId);
			if (declareGroup == null)
			{
				LogUtils.Wtf(null);
			}

			// The pair may have lost a country earlier this phase or may no longer share a border;
			// such declarations are skipped silently.
			if (Game.World.IsCountry(declareGroup.AttackerLandId) == false ||
				Game.World.IsCountry(declareGroup.DefenderLandId) == false)
			{
				continue;
			}

			if (declareGroup.Attacker.IsNeighbour(declareGroup.DefenderLandId) == false)
			{
				continue;
			}

			// The camera goes to a random border cell on the attacker's side facing the player, at
			// minimum zoom.
			var pos = declareGroup.Attacker.GetRandomBorderCellPosition(declareGroup.DefenderLandId);
			yield return CameraCtrl.Instance.MoveAndZoomTo(pos, CameraCtrl.Instance.ZoomMin, false);
			// When player moves are disabled no window opens. The wait below then ends at once
			// unless the window is already visible.
			if (Constants.PlayerMoveEnabled == true)
			{
				_view.ShowDeclareWarWindow(groupLandId, pos);
			}

			while (_view.DeclareWar.IsVisible == true)
			{
				yield return null;
			}
		}
	}


	private IEnumerator ProcessDeclarePeace()
	{
		if (Game.World.Player == null)
		{
			yield break;
		}

		int playerLandId = Game.World.Player.LandId;
		// The first loop resolves peace offers the player made. The second shows offers other
		// countries made that the player did not make.
		LandscapeCountryCtrl playerCountry = Game.World.GetCountry(playerLandId, true);

		for (int i = 0; i < Game.World.CountryCtrls.Length; ++i)
		{
			LandscapeCountryCtrl countryCtrl = Game.World.CountryCtrls[i];
			if (playerCountry == countryCtrl)
			{
				continue;
			}

			if (playerCountry.Policy.IsDeclarePeace(countryCtrl.LandId) == false)
			{
				continue;
			}

			var declareGroup = playerCountry.Policy.GetDeclarePeaceGroup(countryCtrl.LandId);
			if (declareGroup == null)
			{
				LogUtils.Wtf(null);
			}

			if (Game.World.IsCountry(declareGroup.AttackerLandId) == false ||
				Game.World.IsCountry(declareGroup.DefenderLandId) == false)
			{
				// Offers between pairs that no longer exist or no longer touch lose their icon and
				// get no window.
				declareGroup.DestroyIcon();
				continue;
			}

			if (declareGroup.Attacker.IsNeighbour(declareGroup.DefenderLandId) == false)
			{
				declareGroup.DestroyIcon();
				continue;
			}

			GridPoint2 pivot = declareGroup.Pivot;
			yield return CameraCtrl.Instance.MoveAndZoomTo(declareGroup.Pivot, CameraCtrl.Instance.ZoomMin, false);
			if (Constants.PlayerMoveEnabled == true)
			{
				// If the other country also offered peace, the offer is accepted; otherwise it is
				// declined and its icon is removed.
				if (countryCtrl.Policy.IsDeclarePeace(playerLandId) == true)
				{
					_view.ShowAcceptedOfferPeaceWindow(countryCtrl.LandId, pivot);
				}
				else
				{
					_view.ShowDeclinedOfferPeaceWindow(countryCtrl.LandId, pivot);
					declareGroup.DestroyIcon();
				}
			}

			// Waits while either result window is still open.
			while (_view.AcceptedOfferPeace.IsVisible == true || _view.DeclinedOfferPeace.IsVisible == true)
			{
				yield return null;
			}
		}

		for (int i = 0; i < Game.World.CountryCtrls.Length; ++i)
		{
			LandscapeCountryCtrl countryCtrl = Game.World.CountryCtrls[i];
			if (playerCountry == countryCtrl)
			{
				continue;
			}

			if (countryCtrl.Policy.IsDeclarePeace(playerLandId) == false)
			{
				continue;
			}

			// Mutual offers were already shown in the first loop, so they are skipped here.
			if (playerCountry.Policy.IsDeclarePeace(countryCtrl.LandId) == true)
			{
				continue;
			}

			var declareGroup = countryCtrl.Policy.GetDeclarePeaceGroup(playerLandId);
			if (declareGroup == null)
			{
				LogUtils.Wtf(null);
			}

			if (Game.World.IsCountry(declareGroup.AttackerLandId) == false ||
				Game.World.IsCountry(declareGroup.DefenderLandId) == false)
			{
				continue;
			}

			if (declareGroup.Attacker.IsNeighbour(declareGroup.DefenderLandId) == false)
			{
				continue;
			}

			var pos = declareGroup.Attacker.GetRandomBorderCellPosition(declareGroup.DefenderLandId);
			yield return CameraCtrl.Instance.MoveAndZoomTo(pos, CameraCtrl.Instance.ZoomMin, false);
			if (Constants.PlayerMoveEnabled == true)
			{
				_view.ShowOfferPeaceWindow(countryCtrl.LandId, pos);
			}

			while (_view.OfferPeace.IsVisible == true)
			{
				yield return null;
			}
		}
	}


	/// <summary>
	/// Combat for all attackers of this land is resolved in core first. Each group's result is then
	/// animated and written to the map in array order.
	/// </summary>
	private IEnumerator PlayAttackForLand(LandscapeCountryCtrl defender, ICollection<int> csidHashSetToAnimate, params BattleGroupBase[] attackerGroupArray)
	{
		defender.ProcessAttackForLand(attackerGroupArray);

		for (int i = 0; i < attackerGroupArray.Length; i += 1)
		{
			BattleGroupBase attackerBg = attackerGroupArray[i];
			// Skip is reset for each group, so a skip only shortens the current group's animation.
			Game.ResetSkip();

			if (csidHashSetToAnimate.Contains(attackerBg.DefenderLandId) == true || csidHashSetToAnimate.Contains(attackerBg.AttackerLandId) == true)
			{
				while (CameraCtrl.Instance.IsWorking)
				{
					yield return null;
				}

				// set camera
				yield return CameraCtrl.Instance.MoveAndZoomTo(attackerBg.AttackPivot, CameraCtrl.Instance.ZoomMin, true);

				// - b4 attack
				if (Game.IsSkip == false)
				{
					// Adds back the soldiers this group killed by sword to the current free
					// soldiers. For example, 30 remaining and 10 killed shows 40 before the fight.
					attackerBg.InitDefenseIcon(defender.Resources.GetFreeSoldiersToAttack() + attackerBg.KilledDefenderSoldierCountBySword);
					yield return new WaitForSeconds(0.5f);
				}

				// - attack
				attackerBg.DestroyAttackIcon();
				// The war icon animation takes the number of cells this group captured.
				yield return Game.MapDrawer.Icon.AnimateWar(attackerBg.AttackPivot, attackerBg.CapturedCellList.Count);

				// - aftr attack
				if (Game.IsSkip == false)
				{
					attackerBg.UpdateUiDefense(defender.Resources.GetFreeSoldiersToAttack());
					yield return new WaitForSeconds(0.5f);
				}

				attackerBg.DestroyDefenseIcon();
			}
			else
			{
				// Unanimated groups still lose their attack icon.
				attackerBg.DestroyAttackIcon();
			}

			// animate change
			if (attackerBg.CapturedCellList.Count <= 0)
			{
				continue;
			}

			// The block holds the captured cells and wave indices. It drives the camera framing,
			// the animation and the partial redraw.
			AnimateBlock animBlock = new AnimateBlock(attackerBg.AttackerLandId, attackerBg.DefenderLandId, attackerBg.CapturedCellList, attackerBg.WaveIndexList);
			if (csidHashSetToAnimate.Contains(attackerBg.DefenderLandId) == true || csidHashSetToAnimate.Contains(attackerBg.AttackerLandId) == true)
			{
				// - move camera
				yield return CameraCtrl.Instance.MoveAndZoomTo(GetCentralPosBlock(animBlock), GetOptimalZoom(animBlock), true);

				// - animate
				if (Game.IsSkip == false)
				{
					yield return Game.MapDrawer.AnimMap.Animate(attackerBg.AttackerLandId, animBlock);
				}
			}


			// set lands
			Game.MapCore.SetLandId(attackerBg.AttackerLandId, attackerBg.CapturedCellList);

			// refresh - draw map
			Game.MapDrawer.MainMap.RefreshPartOfMap(animBlock);
			// Redraw, border and name refreshes are spread over separate frames.
			yield return null;

			// refresh - border
			Game.MapDrawer.Border.RefreshBorderCountry(attackerBg.AttackerLandId);
			yield return null;
			Game.MapDrawer.Border.RefreshBorderCountry(attackerBg.DefenderLandId);
			Game.MapDrawer.Border.RefreshDottedLineOfAttack();
			yield return null;

			// Both countries' names are refreshed, since both lost or gained land.
			yield return Game.View.StartCoroutine(Game.MapDrawer.CountryName.RefreshNames(attackerBg.Attacker, attackerBg.Defender));
		}
	}


	private IEnumerator ProcessCrossAttack(LandscapeCountryCtrl defender, ICollection<int> csidHashSetToAnimate,
		IList<WarGroup> attackerGroupList, Dictionary<LandscapeCountryCtrl, List<WarGroup>> groupListByDefender)
	{
		// The index only advances when the current group survives, because removal shifts the next
		// group into the same slot.
		for (int attackingGroupIndex = 0; attackingGroupIndex < attackerGroupList.Count;)
		{
			var attackerWg = attackerGroupList[attackingGroupIndex];

			DataIntegrity.CheckGreaterThanZero(attackerWg.AttackPower);
			DataIntegrity.CheckSameLink(attackerWg.Defender, defender);
			DataIntegrity.CheckGreaterThanZero(attackerWg.TotalSoldierCount);

			// Finds the group in which this land's defender attacks this group's attacker back,
			// meaning the two are at war with each other.
			if (TryGetWarGroup(groupListByDefender, defender, attackerWg.Attacker, out var crossWg))
			{
				SendLogWarOnStartingCrossAttack(attackerWg, crossWg);

				// Both powers are read before either side takes losses, so each is hit by the
				// other's pre-fight power. In an 8 against 5 fight, the attacker takes 5 and the
				// cross group takes 8.
				int atkPower = attackerWg.AttackPower;
				int crossPower = crossWg.AttackPower;

				attackerWg.KillSoldiersByCross(crossPower);
				crossWg.KillSoldiersByCross(atkPower);

				SendLogWarOnEndingCrossAttack(attackerWg, crossWg);

				if (csidHashSetToAnimate.Contains(attackerWg.DefenderLandId) == true || csidHashSetToAnimate.Contains(attackerWg.AttackerLandId) == true)
				{
					yield return Game.View.StartCoroutine(CrossAnimation(attackerWg, crossWg));
				}
				if (crossWg.AttackPower == 0)
				{
					// The cross group is removed from the list under its own defender, which is
					// this group's attacker.
					RemoveEmptyWarGroup(groupListByDefender, crossWg);
				}
				if (attackerWg.AttackPower == 0)
				{
					RemoveEmptyWarGroup(groupListByDefender, attackerWg);
				}
				else
				{
					++attackingGroupIndex;
				}
			}
			else
			{
				++attackingGroupIndex;
			}
		}
	}


	private IEnumerator ProcessFortAttack(LandscapeCountryCtrl defender, ICollection<int> csidHashSetToAnimate,
	List<WarGroup> attackerGroupList, Dictionary<LandscapeCountryCtrl, List<WarGroup>> groupListByDefender)
	{
		// The defender splits attackers by the fort they face. Without forts this step does
		// nothing.
		if (defender.TryGetAttackerWarGroupListByFort(attackerGroupList, out var atkWgLstByFort) == false)
		{
			yield break;
		}

		foreach (var pairFort in atkWgLstByFort)
		{
			// Only groups with power above zero fight the fort. A fort with no such groups is
			// skipped.
			var aliveWglst = new List<WarGroup>();

			{
				int wgIndex = 0;
				while (wgIndex < pairFort.Value.Count)
				{
					if (pairFort.Value[wgIndex].AttackPower > 0)
					{
						aliveWglst.Add(pairFort.Value[wgIndex]);
					}

					wgIndex++;
				}
			}

			if (aliveWglst.Count == 0)
			{
				continue;
			}

			// Fort combat is resolved before any animation and resets skip for that fort.
			pairFort.Key.ProcessAttack(aliveWglst);
			Game.ResetSkip();

			bool toAnimate = false;
			int i = 0;
			while (i < aliveWglst.Count)
			{
				toAnimate |= csidHashSetToAnimate.Contains(aliveWglst[i].AttackerLandId);
				i++;
			}

			// Animates when any attacker or the fort's owner is in the animation set. Otherwise
			// only the fort's power display is refreshed.
			if (toAnimate || csidHashSetToAnimate.Contains(pairFort.Key.OwnerCountry.LandId))
			{
				yield return Game.View.StartCoroutine(FortAnimation(pairFort.Key, aliveWglst));
			}
			else
			{
				pairFort.Key.RefreshViewPower();
			}
		}

		// Removes groups the forts emptied and sums the power of those left.
		int attPower = 0;
		{
			int i = 0;
			while (i < attackerGroupList.Count)
			{
				if (attackerGroupList[i].AttackPower == 0)
				{
					RemoveEmptyWarGroup(groupListByDefender, attackerGroupList[i]);
				}
				else
				{
					attPower += attackerGroupList[i].AttackPower;
					i += 1;
				}
			}
		}

		int restDefPower = defender.GetDefenderPower();
		// Zero-power forts are destroyed only when the remaining attack power is at least the
		// defender's power. For example, 12 against 10 destroys them, while 9 against 10 keeps
		// them.
		if (attPower >= restDefPower && atkWgLstByFort.Count > 0)
		{
			foreach (var pairFort in atkWgLstByFort)
			{
				LandscapeFortCtrl fort = pairFort.Key;
				if (fort.Power == 0)
				{
					defender.DestroyAndRemoveFort(fort);
				}
			}
		}
	}


	private IEnumerator CrossAnimation(WarGroup wgA, WarGroup wgB)
	{
		// The stronger group becomes wgA; the camera centres on it and the weaker group's icon is
		// moved.
		if (wgA.AttackPower < wgB.AttackPower)
		{
			WarGroup tmp = wgA;
			wgA = wgB;
			wgB = tmp;
		}

		// The defender's border cells toward the attacker are sorted nearest first by squared
		// distance from wgA's pivot.
		var lst = wgA.Defender.GetBorderList(wgA.AttackerLandId);
		lst.Sort((GridPoint2 a, GridPoint2 b) => System.Collections.Generic.Comparer<float>.Default.Compare(Tool.Math.DistanceSqr(wgA.AttackPivot, a), Tool.Math.DistanceSqr(wgA.AttackPivot, b)));

		// 25 is a squared distance of 5 cells. If any border cell lies farther than that, wgB's
		// icon goes to the nearest such cell; otherwise it goes to the farthest cell.
		if (Tool.Math.DistanceSqr(wgA.AttackPivot, lst[lst.Count - 1]) > 25f)
		{
			int k = 0;
			while (k < lst.Count)
			{
				if (Tool.Math.DistanceSqr(wgA.AttackPivot, lst[k]) > 25)
				{
					wgB.SetViewPivot(lst[k]);
					break;
				}
				k++;
			}
		}
		else
		{
			wgB.SetViewPivot(lst[lst.Count - 1]);
		}



		yield return CameraCtrl.Instance.MoveAndZoomTo(wgA.AttackPivot, CameraCtrl.Instance.ZoomMin, canSkip: true);

		yield return new WaitForSeconds(0.5f);
		// Both icons show soldier counts after the fight, after a half-second pause.
		wgA.SetAttackIcon(wgA.AliveSoldierCount);
		wgB.SetAttackIcon(wgB.AliveSoldierCount);
		yield return new WaitForSeconds(0.5f);

		// Icons of wiped-out groups are removed after the second pause.
		if (wgA.AliveSoldierCount == 0)
		{
			wgA.DestroyAttackIcon();
		}

		if (wgB.AliveSoldierCount == 0)
		{
			wgB.DestroyAttackIcon();
		}
	}


	/// <summary>
	/// Requires zero power. It removes the group from its defender's list and detaches its
	/// listener, so later loops no longer see it.
	/// </summary>
	private void RemoveEmptyWarGroup(Dictionary<LandscapeCountryCtrl, List<WarGroup>> groupListByDefender, WarGroup wg)
	{
		DataIntegrity.CheckZeroInt(wg.AttackPower);

		groupListByDefender[wg.Defender].Remove(wg);
		wg.DestroyListener();
	}


	private IEnumerator FortAnimation(LandscapeFortCtrl fortCtrl, IList<WarGroup> aliveWglst)
	{
		while (CameraCtrl.Instance.IsWorking)
		{
			yield return null;
		}

		yield return CameraCtrl.Instance.MoveAndZoomTo(fortCtrl.Pivot, CameraCtrl.Instance.ZoomMin, canSkip: true);

		// The flag passed in is whether the fort's power has dropped to zero or below.
		yield return Game.MapDrawer.Icon.AnimateWar(fortCtrl.Pivot, fortCtrl.Power <= 0 ? true : false);

		for (int i = 0; i < aliveWglst.Count; ++i)
		{
			aliveWglst[i].SetAttackIcon(aliveWglst[i].AliveSoldierCount);
		}
		fortCtrl.RefreshViewPower();

		// The half-second pause is dropped when skipped, but the icons are still updated.
		if (Game.IsSkip == false)
		{
			yield return new WaitForSeconds(0.5f);
		}

		for (int i = 0; i < aliveWglst.Count; ++i)
		{
			if (aliveWglst[i].AliveSoldierCount == 0)
			{
				aliveWglst[i].DestroyAttackIcon();
			}
		}
	}


	/// <summary>
	/// Returns the first group in the list under the given defender whose Attacker matches. The
	/// result is false when that defender has no list or no match.
	/// </summary>
	private bool TryGetWarGroup(Dictionary<LandscapeCountryCtrl, List<WarGroup>> groupListByDefender, LandscapeCountryCtrl attacker, LandscapeCountryCtrl defender, out WarGroup result)
	{
		List<WarGroup> listByDefender;
		if (groupListByDefender.TryGetValue(defender, out listByDefender) == true)
		{
			for (int i = 0; i < listByDefender.Count; ++i)
			{
				if (listByDefender[i].Attacker == attacker)
				{
					result = listByDefender[i];
					return true;
				}
			}
		}

		result = null;
		return false;
	}


	/// <summary>
	/// Returns false when the two countries no longer touch or share no border cells. Otherwise it
	/// moves the attack pivot to the border cell whose centre is nearest the old pivot's centre. A
	/// pivot at column 4, row 7 is measured from (4.5, 7.5). Ties keep the earlier cell because the
	/// comparison is strict.
	/// </summary>
	private bool FixedPivotAttack(BattleGroupBase battleGroup)
	{
		if (battleGroup.Defender.IsNeighbour(battleGroup.AttackerLandId) == false)
		{
			return false;
		}

		List<GridPoint2> borderList = battleGroup.Defender.GetBorderList(battleGroup.AttackerLandId);
		if (borderList.Count <= 0)
		{
			return false;
		}

		var pivot = new Vector2(battleGroup.AttackPivot.column + 0.5f, battleGroup.AttackPivot.row + 0.5f);

		// min
		float minDist = float.MaxValue;
		int minIndex = -1;
		for (int i = 0; i < borderList.Count; ++i)
		{
			var borderPos = new Vector2(borderList[i].column + 0.5f, borderList[i].row + 0.5f);
			float dist = Vector2.Distance(pivot, borderPos);
			if (minDist > dist)
			{
				minDist = dist;
				minIndex = i;
			}
		}

		if (minIndex == -1)
		{
			return false;
		}

		battleGroup.SetAttackPivot(borderList[minIndex]);
		return true;
	}


	/// <summary>
	/// Checks each ordered pair of distinct countries for a rebel group targeting the defender.
	/// Defenders without one get no key, and a defender's list follows CountryCtrls order.
	/// </summary>
	Dictionary<LandscapeCountryCtrl, List<RebelGroup>> GetRebelGroupListByDefender()
	{
		Dictionary<LandscapeCountryCtrl, List<RebelGroup>> result = new Dictionary<LandscapeCountryCtrl, List<RebelGroup>>();

		for (int i = 0; i < Game.World.CountryCtrls.Length; ++i)
		{
			LandscapeCountryCtrl defender = Game.World.CountryCtrls[i];

			for (int j = 0; j < Game.World.CountryCtrls.Length; ++j)
			{
				LandscapeCountryCtrl attacker = Game.World.CountryCtrls[j];
				if (defender == attacker)
				{
					continue;
				}

				RebelGroup rg = attacker.Policy.GetRebelGroup(defender.LandId);
				if (rg == null)
				{
					continue;
				}

				List<RebelGroup> rebelGroupListByDefender;
				if (result.TryGetValue(defender, out rebelGroupListByDefender) == true)
				{
					rebelGroupListByDefender.Add(rg);
				}
				else
				{
					result.Add(defender, new List<RebelGroup> { rg });
				}
			}
		}

		return result;
	}


	/// <summary>
	/// Same pairing as the rebel version, but collects war groups.
	/// </summary>
	Dictionary<LandscapeCountryCtrl, List<WarGroup>> GetWarGroupListByDefender()
	{
		Dictionary<LandscapeCountryCtrl, List<WarGroup>> result = new Dictionary<LandscapeCountryCtrl, List<WarGroup>>();

		for (int i = 0; i < Game.World.CountryCtrls.Length; ++i)
		{
			LandscapeCountryCtrl defender = Game.World.CountryCtrls[i];

			for (int j = 0; j < Game.World.CountryCtrls.Length; ++j)
			{
				LandscapeCountryCtrl attacker = Game.World.CountryCtrls[j];
				if (defender == attacker)
				{
					continue;
				}

				WarGroup wg = attacker.Policy.GetWarGroup(defender.LandId);
				if (wg == null)
				{
					continue;
				}

				List<WarGroup> warGroupListByDefender;
				if (result.TryGetValue(defender, out warGroupListByDefender) == true)
				{
					warGroupListByDefender.Add(wg);
				}
				else
				{
					result.Add(defender, new List<WarGroup> { wg });
				}
			}
		}

		return result;
	}


	private Vector3 GetCentralPosBlock(AnimateBlock animBlock)
	{
		float columnMin = animBlock.BlockColumnMin;
		float rowMin = animBlock.BlockRowMin;

		// The midpoint of the block bounds. Columns 10 to 20 and rows 4 to 8 give (15, 6). The z
		// value is fixed at -100.
		float x = columnMin + (animBlock.BlockColumnMax - columnMin) * 0.5f;
		float y = rowMin + (animBlock.BlockRowMax - rowMin) * 0.5f;

		return new Vector3(x, y, -100f);
	}


	private float GetOptimalZoom(AnimateBlock animBlock)
	{
		Camera camera = CameraCtrl.Instance.CachedCamera;
		Vector2 cameraViewSize = new Vector2(camera.rect.width, camera.rect.height);
		// The full-map zoom for the block size inside the normalized viewport rect, truncated,
		// plus one, then clamped to the camera's zoom range. For example, 6.7 becomes 6, then 7.
		return Mathf.Clamp((int)Tool.Screen.GetZoomMaxFullMap(animBlock.AnimMapSize, cameraViewSize) + 1, CameraCtrl.Instance.ZoomMin, CameraCtrl.Instance.ZoomMax);
	}


	/// <summary>
	/// Logs both groups before a cross fight, only when war debug logging is on.
	/// </summary>
	private void SendLogWarOnStartingCrossAttack(WarGroup attackerWg, WarGroup crossWg)
	{
		if (Constants.DEBUG_LOG_WAR == false)
		{
			return;
		}

		LogUtils.Log("cross attack - before");
		LogUtils.Log("-" + attackerWg);
		LogUtils.Log("-" + crossWg);
	}


	/// <summary>
	/// Logs both groups after the cross fight so losses can be compared with the earlier log.
	/// </summary>
	private void SendLogWarOnEndingCrossAttack(WarGroup attackerWg, WarGroup crossWg)
	{
		if (Constants.DEBUG_LOG_WAR == false)
		{
			return;
		}

		LogUtils.Log("cross attack - after");
		LogUtils.Log("-" + attackerWg);
		LogUtils.Log("-" + crossWg);
	}
}
