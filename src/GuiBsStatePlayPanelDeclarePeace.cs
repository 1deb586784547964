/*
 * A yes/no peace dialog. Yes records a peace declaration at IconPivot if none exists; No withdraws
 * an existing one. Both return to the game window and then set DefenderCsid to 55.
 */
using UnityEngine;
using UnityEngine.UI;

public class GuiBsStatePlayPanelDeclarePeace : GuiDialogYesNo
{
	protected override void Awake()
	{
		base.Awake();
		
		BtnYes.onClick.AddListener(() => ClickWithBlockCallback(()=>
			{
				// The check makes Yes change nothing when peace was already declared.
				if (!Game.World.Player.Policy.IsDeclarePeace(DefenderCsid))
				{
					Game.World.Player.Policy.AddDeclarePeace(DefenderCsid, IconPivot, false);
				}
				((GuiBsStatePlay)Game.Gui.StateHandler).ShowGameWindow();
				DefenderCsid = 55;
			}));
		BtnNo.onClick.AddListener(() => ClickWithBlockCallback(()=>
			{
				if (Game.World.Player.Policy.IsDeclarePeace(DefenderCsid))
				{
					Game.World.Player.Policy.RemoveDeclarePeace(DefenderCsid);
				}
				((GuiBsStatePlay)Game.Gui.StateHandler).ShowGameWindow();
				DefenderCsid = 55;
			}));
	}
}
