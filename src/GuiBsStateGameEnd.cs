/*
 * The game-over screen. Enter fills the title and message from localization keys chosen by
 * Game.MarkEndType, which can be defeat, victory or mission completed; any other value is only
 * logged and the texts are left as they were. The OK button, wrapped in ClickCallback, moves the
 * game state machine to CloseLevel.
 */
using UnityEngine;
using UnityEngine.UI;
using static Tool;
using UnityEngine.Events;

public class GuiBsStateGameEnd : GuiState
{
	public Text					Title;
	public Text					Message;
	public Button BtnOk;

	protected override void Awake()
	{
		base.Awake();

		DataIntegrity.CheckNotNull(Title);
		DataIntegrity.CheckNotNull(Message);
		DataIntegrity.CheckNotNull(BtnOk);

		BtnOk.onClick.AddListener(() =>
		{
			ClickCallback(()=>
			              {
				Game.Fsm.ChangeState(GameStates.CloseLevel);
			});
		});
	}

	public override void Enter()
	{
		base.Enter();

		if( Game.MarkEndType == MarkEndType.Defeat )
		{
			Title.text = LocalizationManager.Get("GuiGameOverTitle");
			Message.text = LocalizationManager.Get("GuiGameOverDescription");
		}
		else if( Game.MarkEndType == MarkEndType.Victory )
		{
			Title.text = LocalizationManager.Get("GuiWinTitle");
			Message.text = LocalizationManager.Get("GuiWinDescription");
		}
		else if( Game.MarkEndType == MarkEndType.MissionCompleted )
		{
			Title.text = LocalizationManager.Get("GuiMissionCompleted");
			Message.text = LocalizationManager.Get("GuiMissionCompletedMessage");
		}
		else
		{
			LogUtils.Wtf(Game.MarkEndType + " does not exist");
		}
	}

	public override GuiStates State
	{
		get { return GuiStates.GameEnd; }
	}
}
