/*
 * Provides the play state's button bar: end turn, options, manager and fort. Each click handler is
 * wrapped in ClickWithoutBlockCallback and reaches other windows through the GuiBsStatePlay state
 * handler. ShowPanel reopens the manager if the player left it toggled on. HidePanel closes the
 * manager, economy and options windows. The block methods toggle whether the buttons can be
 * clicked, optionally leaving options alone.
 */
using UnityEngine;
using UnityEngine.UI;

public class GuiBsStatePlayPanelGame : GuiPanel {

	/// <summary>
	/// The manager toggle the player last chose; it outlives HidePanel so ShowPanel can restore the
	/// window.
	/// </summary>
	bool _isActiveManager;

	public Button BtnManager;
	public Button BtnEndTurn;
	public Button BtnOptions;
	public Button BtnFort;

	#region unity base

	protected override void Awake() {
		base.Awake();

		BtnEndTurn.onClick.AddListener(() => {
			// Game.ToSkip runs on every click; the turn passes to AiMove only when a game is
			// loaded and it is the player's move.
			ClickWithoutBlockCallback(() => {
				Game.ToSkip();
				if (Game.IsLoaded == true && Game.Fsm.State == GameStates.PlayerMove) {
					Game.Fsm.ChangeState(GameStates.AiMove);
				}
			});
		});

		BtnOptions.onClick.AddListener(() => {
			ClickWithoutBlockCallback(() => {
				if (!Game.IsLoaded) {
					return;
				}
				// The cast throws InvalidCastException if the current state handler is not a
				// GuiBsStatePlay.
				var state = (GuiBsStatePlay)Game.Gui.StateHandler;
				if (state.OptionsWindow.IsVisible == true) {
					state.HideOptionsWindow();
				} else {
					state.ShowOptionsWindow();
				}
			});
		});

		BtnManager.onClick.AddListener(() => {
			ClickWithoutBlockCallback(() => {
				_isActiveManager = !_isActiveManager;
				var state = (GuiBsStatePlay)Game.Gui.StateHandler;
				var manager = state.ManagerWindow;
				manager.DisplayPanel(_isActiveManager);
			});
		});

		// With this constant set, the fort button is hidden and gets no listener, though
		// ProcessBtnBlock still changes whether it can be clicked.
		if (Constants.UPDATE_VERSION_1_0 == true) {
			BtnFort.gameObject.SetActive(false);
		} else {
			BtnFort.onClick.AddListener(() => {
				ClickWithoutBlockCallback(() => {
					Game.Static.Tutorial.ShowFort();

					DialogData errorDialog;
					string dialogMsg = string.Empty;
					// When TryGetDialogData returns false, a dialog is built from the localized
					// fort title and whatever message it wrote into dialogMsg.
					if (LandscapeFortCtrl.TryGetDialogData(out errorDialog, ref dialogMsg) == false) {
						errorDialog = new DialogData {
							Title = LocalizationManager.Get("FortBuildTitle"),
							Message = dialogMsg
						};
					}
					DialogWindow.Show(errorDialog);
				});
			});
		}
	}

	#endregion

	/// <summary>
	/// Вызывается при активации стейта
	/// </summary>
	public override void ShowPanel() {
		base.ShowPanel();

		ShowManager();
	}

	/// <summary>
	/// Вызывается при деактивации стейта
	/// </summary>
	public override void HidePanel() {
		base.HidePanel();

		HideManager();
		HideEconomy();
		HideOptions();
	}

	public void BlockAllBtn() {
		ProcessBtnBlock(true);
	}

	public void BlockAllBtnExceptOption() {
		ProcessBtnBlock(true, false);
	}
	
	public void UnblockAll() {
		ProcessBtnBlock(false);
	}

	/// <summary>
	/// With isBlockOptions false the options button is left as it was, so BlockAllBtnExceptOption
	/// after BlockAllBtn keeps options blocked.
	/// </summary>
	private void ProcessBtnBlock(bool isBlock, bool isBlockOptions = true) {
		BtnManager.interactable = !isBlock;
		BtnEndTurn.interactable = !isBlock;
		if (isBlockOptions == true) {
			BtnOptions.interactable = !isBlock;
		}
		BtnFort.interactable = !isBlock;
	}

	private void ShowManager() {
		GuiBsStatePlayPanelManager manager = ((GuiBsStatePlay)Game.Gui.StateHandler).ManagerWindow;
		// Reopens only if the player left the manager on and it is not already visible.
		if (_isActiveManager == true && manager.IsVisible == false) {
			manager.DisplayPanel(true);
		}
	}

	private void HideManager() {
		GuiBsStatePlayPanelManager manager = ((GuiBsStatePlay)Game.Gui.StateHandler).ManagerWindow;
		if (manager.IsVisible == true) {
			manager.DisplayPanel(false);
		}
	}

	private void HideEconomy() {
		GuiBsStatePlayPanelEconomyStats economyWindow = ((GuiBsStatePlay)Game.Gui.StateHandler).EconomyStatsWindow;
		if (economyWindow.IsVisible == true) {
			economyWindow.HidePanel();
		}
	}

	private void HideOptions() {
		GuiBsStatePlayPanelOptions optionsWindow = ((GuiBsStatePlay)Game.Gui.StateHandler).OptionsWindow;
		if (optionsWindow.IsVisible == true) {
			optionsWindow.HidePanel();
		}
	}
}
