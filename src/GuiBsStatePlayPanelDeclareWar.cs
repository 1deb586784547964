/*
 * A yes/no war dialog. Yes records a war declaration aimed at a cell of the player's land near
 * IconPivot if none exists; No withdraws an existing declaration. Both return to the game window
 * and set DefenderCsid to 55.
 */
using UnityEngine.UI;

public class GuiBsStatePlayPanelDeclareWar : GuiDialogYesNo
{
	protected override void Awake()
	{
		base.Awake();
		
		BtnYes.onClick.AddListener(() => ClickWithBlockCallback(()=>
			{
				// When the dialog was opened for an already declared war, Yes only closes it.
				if (!Game.World.Player.Policy.IsDeclareWar(DefenderCsid))
				{
					Game.World.Player.Policy.AddDeclareWar(
						DefenderCsid, 
						Game.MapCore.GetNearInvaderCellPosition(IconPivot, Game.World.Player.LandId),
						false);
				}
				((GuiBsStatePlay)Game.Gui.StateHandler).ShowGameWindow();
				DefenderCsid = 55;
			}));
		BtnNo.onClick.AddListener(() => ClickWithBlockCallback(()=>
			{
				if (Game.World.Player.Policy.IsDeclareWar(DefenderCsid))
				{
					Game.World.Player.Policy.RemoveDeclareWar(DefenderCsid);
				}
				((GuiBsStatePlay)Game.Gui.StateHandler).ShowGameWindow();
				DefenderCsid = 55;
			}));
	}
}
