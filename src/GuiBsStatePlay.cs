/*
 * The play-mode GUI. It keeps the game window shown and at most one dialog panel in VisiblePanel
 * at a time. Opening a panel through the private ShowWindow hides the previous one and blocks
 * every game-window button except options. ShowGameWindow undoes this. The options window sits on
 * top without becoming VisiblePanel. The economy stats window is shown without changing
 * VisiblePanel or blocking buttons. ShowWindow(int, GridPoint2) turns a clicked cell into the
 * matching attack, war or peace dialog.
 */
using static Tool;

public class GuiBsStatePlay : GuiState
{
	public GuiBsStatePlayPanelGame			GameWindow;
	public GuiBsStatePlayPanelOptions		OptionsWindow;
	public GuiBsStatePlayPanelManager		ManagerWindow;
	public GuiBsStatePlayPanelAttack		AttackWindow;
	public GuiDialog						DeclareWarWindow;
	public GuiDialog						DeclarePeaceWindow;
	public GuiBsStatePlayPanelEconomyStats EconomyStatsWindow;
	public GuiBsStatePlayPanelCreation CreationWindow;

	public GuiPanel			VisiblePanel	{ get; private set; }
	
	public override GuiStates State
	{
		get { return GuiStates.Play; }
	}

	protected override void Awake()
	{
		base.Awake();
		
		DataIntegrity.CheckNotNull(GameWindow);
		DataIntegrity.CheckNotNull(OptionsWindow);
		DataIntegrity.CheckNotNull(ManagerWindow);
		DataIntegrity.CheckNotNull(AttackWindow);
		DataIntegrity.CheckNotNull(DeclareWarWindow);
		DataIntegrity.CheckNotNull(DeclarePeaceWindow);
		DataIntegrity.CheckNotNull(EconomyStatsWindow);
		DataIntegrity.CheckNotNull(CreationWindow);
	}

	public override void Enter()
	{
		base.Enter();
		
		ShowGameWindow();
	}

	public override void Exit()
	{
		base.Exit();
		
		if (VisiblePanel != null)
		{
			VisiblePanel.HidePanel();
		}
		VisiblePanel = null;
		GameWindow.HidePanel();
	}

	public void ShowWindow(int defenderCsid, GridPoint2 defenderPos)
	{
		// While a dialog is open, further clicks on the map are ignored.
		if (VisiblePanel)
		{
			return;
		}

		LandscapeCountryCtrl player = Game.World.Player;

		// A click on the player's own land searches from that cell with
		// Tool.Country.GetBorderPosFromPivot_eightMove and a value of 5. It opens a dialog only if
		// the cell it finds moved, is not water, and belongs to a different land.
		if (player.LandId == defenderCsid)
		{
			GridPoint2 movedDefenderPos = Tool.Country.GetBorderPosFromPivot_eightMove(
				defenderPos, 5);

			int newCsid = Game.MapCore.GetLandId(movedDefenderPos);

			if(!Game.World.IsWaterLandId(newCsid) && !movedDefenderPos.Equals(defenderPos) && defenderCsid != newCsid)
			{
				ShowWarWindow(newCsid, movedDefenderPos);
			}
		}
		else
		{
			ShowWarWindow(defenderCsid, defenderPos);
		}
	}

	/// <summary>
	/// Chooses the dialog from neighbourhood and relations. A neighbour at war gets the peace
	/// dialog if peace is already declared. Otherwise it gets the attack window, aimed at the war
	/// group's AttackPivot when one exists. A neighbour not at war gets the war dialog, with no
	/// position if war is already declared. A land that is not a neighbour only gets the peace
	/// dialog when there is war and peace was declared; in every other case nothing opens.
	/// </summary>
	private void ShowWarWindow(int defenderCsid, GridPoint2 defenderPos)
	{
		LandscapeCountryCtrl player = Game.World.Player;

		if (player.IsNeighbour(defenderCsid)) // 인접했을 경우 평화선언이나 공격가능
		{
			if(player.Policy.IsRelationWar(defenderCsid))
			{
				if(player.Policy.IsDeclarePeace(defenderCsid))
				{
					ShowDeclarePeaceWindow(defenderCsid);
				}
				else
				{
					WarGroup group = Game.World.Player.Policy.GetWarGroup(defenderCsid);
					ShowAttackWindow(defenderCsid, group == null ? defenderPos : group.AttackPivot);
				}
			}
			else
			{
				if (player.Policy.IsDeclareWar(defenderCsid))
				{
					ShowDeclareWarWindow(defenderCsid);
				}
				else
				{
					ShowDeclareWarWindow(defenderCsid, defenderPos);
				}
			}
		}
		else
		{
			if (player.Policy.IsRelationWar(defenderCsid) && player.Policy.IsDeclarePeace(defenderCsid))
			{
				ShowDeclarePeaceWindow(defenderCsid);
			}
		}
	}

	public void ShowGameWindow()
	{
		if (VisiblePanel != null)
		{
			VisiblePanel.HidePanel();
		}
		VisiblePanel = null;

		// The manager data is refreshed each time the game window comes back, so values changed in
		// a dialog show at once.
		UpdateManagerData();

		if (!GameWindow.IsVisible)
		{
			GameWindow.ShowPanel();
		}

		GameWindow.UnblockAll();
	}

	public void ShowOptionsWindow()
	{
		OptionsWindow.ShowPanel();
		GameWindow.BlockAllBtnExceptOption();
	}

	public void HideOptionsWindow()
	{
		OptionsWindow.HidePanel();
		// Buttons stay blocked while a dialog panel is still open, because ShowWindow blocked them
		// for that panel.
		if (VisiblePanel == null)
		{
			GameWindow.UnblockAll();
		}
	}

	public void ShowAttackWindow(int defenderCsid, GridPoint2 defenderPos)
	{
		// The attack window is placed on a nearby cell of the player's land found by
		// GetNearInvaderCellPosition, not on the clicked cell.
		GridPoint2 visibleInvaderPos = Game.MapCore.GetNearInvaderCellPosition(defenderPos, Game.World.Player.LandId);
		AttackWindow.UpdateInfo(defenderCsid, visibleInvaderPos);
		ShowWindow(AttackWindow);
	}

	public void ShowDeclareWarWindow(int defenderCsid, GridPoint2 defenderPos = null)
	{
		DeclareWarWindow.UpdateInfo(defenderCsid, defenderPos);
		ShowWindow(DeclareWarWindow);
	}

	public void ShowDeclarePeaceWindow(int defenderCsid, GridPoint2 defenderPos = null)
	{
		DeclarePeaceWindow.UpdateInfo(defenderCsid, defenderPos);
		ShowWindow(DeclarePeaceWindow);
	}

    public void ShowEconomyStatsWindow(int soldiers, int farmers, int foodProduction, int starve)
    {
        EconomyStatsWindow.UpdateInfo(soldiers, farmers, foodProduction, starve);
        EconomyStatsWindow.ShowPanel();
    }

	public void UpdateManagerData()
	{
		ManagerWindow.UpdateInfo();
		ManagerWindow.UpdateSlider();
	}

	public void ShowPanelCreation()
	{
		int landId = Game.World.Player.LandId;
		UnityEngine.Vector3 pos = CameraCtrl.Instance.CachedTransform.position;
		// The camera's x becomes the column and its y the row, both cut to int. Get only logs a
		// position outside the grid, and only in debug builds.
		var creationFort = new CreationFort(landId, GridPoint2.Get((int)pos.y, (int)pos.x), "f01");
		CreationWindow.SetPointer(creationFort);

		ShowWindow(CreationWindow);
	}

	private void ShowWindow(GuiPanel panel)
	{
		if (VisiblePanel != null)
		{
			VisiblePanel.HidePanel();
		}
		VisiblePanel = panel;
		VisiblePanel.ShowPanel();
		GameWindow.BlockAllBtnExceptOption();
	}
}
