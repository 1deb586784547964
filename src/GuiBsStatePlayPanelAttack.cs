using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A panel for setting how many soldiers to send against one defender. UpdateInfo stores the
/// defender and its position and loads the current allocation into the slider. OK commits the
/// slider value and Cancel commits 0. Both then return to the game window.
/// </summary>
public class GuiBsStatePlayPanelAttack : GuiPanel
{
	public Button				BtnOk;
	public Button				BtnCancel;
	public GuiBsStatePlayPanelAttackConvert Convert;

	private int					_defenderCsid;
	private GridPoint2			_defenderPosition;

	protected override void Awake()
	{
		base.Awake();
		
		BtnOk.onClick.AddListener(() => ClickWithBlockCallback(() =>
			{
				SetSoldiersToAttackAndShowGameWindow(Convert.SliderValue);
			}));
		BtnCancel.onClick.AddListener(() => ClickWithBlockCallback(() =>
			{
				SetSoldiersToAttackAndShowGameWindow();
			}));
	}

	public void UpdateInfo(int defenderCsid, GridPoint2 defenderPosition)
	{
		_defenderCsid = defenderCsid;
		_defenderPosition = defenderPosition;
		// The slider starts from the soldiers already assigned to this defender.
		int set = Game.World.Player.Policy.GetSoldiersToAttack(_defenderCsid);
		Convert.UpdateInfo(set);
	}

	private void SetSoldiersToAttackAndShowGameWindow(int value = 0)
	{
		Game.World.Player.Policy.SetSoldiersToAttack(_defenderCsid, value, _defenderPosition);
		((GuiBsStatePlay)Game.Gui.StateHandler).ShowGameWindow();
	}
}
