/*
 * Runs the options window in the play state. Resume closes it through the state handler, and music
 * toggles playback. Help resets and replays the tutorial. Exit saves to Constants.SAVES_FULLNAME
 * before switching to CloseLevel. The music label is localized once in Awake and again after every
 * toggle.
 */
using UnityEngine;
using UnityEngine.UI;

public class GuiBsStatePlayPanelOptions : GuiPanel {

	public Button BtnResume;
	public Button BtnMusic;
	public Button BtnHelp;
	public Button BtnExitGame;

	public Text MusicValue;

	#region unity base

	protected override void Awake() {
		base.Awake();
		
		// Resume is the only handler not wrapped in a click callback helper.
		BtnResume.onClick.AddListener(() => {
			var state = (GuiBsStatePlay)Game.Gui.StateHandler;
			state.HideOptionsWindow();
		});

		BtnMusic.onClick.AddListener(() => {
			ClickWithoutBlockCallback(() => {
				if (Game.Static.Audio.IsPlaying) {
					Game.Static.Audio.Pause();
				} else {
					Game.Static.Audio.Play();
				}

				LocalizationManager.Localize(MusicValue, GetLocalizationMusicKey());
			});
		});
		
		BtnHelp.onClick.AddListener(() => {
			ClickWithoutBlockCallback(() => {
				Game.Static.Tutorial.Reset();
				Game.Static.Tutorial.ShowGame();
			});
		});

		BtnExitGame.onClick.AddListener(() => {
			// Exit uses the blocking wrapper, and the save is written before the state change
			// closes the level.
			ClickWithBlockCallback(() => {
				Game.SaveGameToFile(Constants.SAVES_FULLNAME);
				Game.Fsm.ChangeState(GameStates.CloseLevel);
			});
		});
		
		LocalizationManager.Localize(MusicValue, GetLocalizationMusicKey());
	}

	#endregion

	/// <summary>
	/// The key follows the current playback state, so it must be read after the toggle.
	/// </summary>
	string GetLocalizationMusicKey() {
		return Game.Static.Audio.IsPlaying ? "GuiMenuMusicOn" : "GuiMenuMusicOff";
	}
}
