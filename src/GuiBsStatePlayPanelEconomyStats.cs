/*
 * Shows a pop-up that fades in and out, with three rows for soldiers, farmers and food and an
 * optional starvation news line. UpdateInfo fills each row from the player's CountryResources. It
 * switches to the news frame when starve is nonzero. ShowPanel starts Process on Game.World.View,
 * which fades in over 0.3 s, animates the bars over 1.5 s, holds for 5 s, fades out and hides the
 * panel. HidePanel sets _isAnimStop, which every stage checks so the sequence ends early. _working
 * marks a running fade, and Process waits for it to clear before it starts.
 */
using UnityEngine;
using System;
using System.Collections;
using UnityEngine.UI;

public class GuiBsStatePlayPanelEconomyStats : GuiPanel {

	private const string STARVE_INFO = "Hunger! ";
	private const string PEOPLE_INFO = " people dies.";
	private const float INSET_NEWS = 50;

	public GuiBsStatePlayPanelEconomyStatsInfo Solders;
	public GuiBsStatePlayPanelEconomyStatsInfo Farmers;
	public GuiBsStatePlayPanelEconomyStatsInfo Food;

	public CanvasGroup CanvasGroup;

	public GameObject NewsStatsWindowFrame;
	public GameObject StatsWindowFrame;

	public GameObject NewsPanel;
	public Text News;

	/// <summary>
	/// True only while Move is changing the alpha; Process waits on it and Move reports an overlap.
	/// </summary>
	bool _working = false;
	/// <summary>
	/// Set by HidePanel and cleared by ShowPanel; the loops in Process, Move and ProgressBarMove
	/// exit on their next frame once it is true.
	/// </summary>
	bool _isAnimStop = false;

	Sprite _iconDec;
	Sprite _iconInc;
	Sprite _iconEmpty;

	/// <summary>
	/// Tracks which frame SetFrame last activated, so UpdateNews only toggles objects when the
	/// starvation state changes.
	/// </summary>
	bool _isDisplayNews = false;

	#region unity base

	protected override void Awake() {
		base.Awake();

		Tool.DataIntegrity.CheckNotNull(Solders);
		Tool.DataIntegrity.CheckNotNull(Farmers);
		Tool.DataIntegrity.CheckNotNull(Food);
		Tool.DataIntegrity.CheckNotNull(News);

		Solders.Init();
		Farmers.Init();
		Food.Init();

		InitIcons();
		// The panel starts fully transparent; ShowPanel also resets the alpha before each fade-in.
		CanvasGroup.alpha = 0;
	}

	#endregion

	public void UpdateInfo(int soldiers, int farmers, int foodProduction, int starve) {
		CountryResources resources = Game.World.Player.Resources;

		// The sign of each delta picks the arrow, e.g. soldiers = -3 gives the decrease icon, and
		// the row works out its starting number as the current total minus the delta.
		Solders.UpdateInfo(soldiers, GetIcon(soldiers), resources.Cs_Soldiers, resources.Get_Cs_Soldiers_Max());
		Farmers.UpdateInfo(farmers, GetIcon(farmers), resources.Get_Cs_Farmers(), resources.Get_Cs_Farmers_Max());
		Food.UpdateInfo(foodProduction, GetIcon(foodProduction), resources.Cs_Foodstorage, resources.Get_Cs_Foodstorage_Max());
		UpdateNews(starve);
	}
	
	public override void ShowPanel() {
		CanvasGroup.alpha = 0;
		base.ShowPanel();
		_isAnimStop = false;
		// The sequence runs as a coroutine started on Game.World.View, not on this panel.
		Game.World.View.StartCoroutine(Process());
	}

	public override void HidePanel() {
		base.HidePanel();
		// Coroutines that are already running see the flag only on their next frame; the alpha
		// stays at whatever value the fade had reached.
		_isAnimStop = true;
	}

	IEnumerator Process() {
		// If ShowPanel comes again before an earlier Move has seen the stop flag, that Move is
		// still running, so this waits for it to finish instead of having both write the alpha.
		while (_working == true) {
			yield return null;
		}

		// Yielding a Coroutine suspends Process until the nested fade has finished.
		yield return AnimShowWindow();
		if (_isAnimStop == true) {
			yield break;
		}

		yield return AnimProgressBars();
		if (_isAnimStop == true) {
			yield break;
		}

		const float HOLD_TIME = 5.0f;

		float delay = 0.0f;
		// The hold is timed with Game.Time.DeltaTime, so 5 s accumulates frame by frame and can be
		// cut short by HidePanel.
		while (delay < HOLD_TIME && _isAnimStop == false) {
			delay += Game.Time.DeltaTime;
			yield return null;
		}
		if (_isAnimStop == true) {
			yield break;
		}
		
		yield return AnimHideWindow();
		if (_isAnimStop == true) {
			yield break;
		}
		
		// Process ends by hiding the panel itself, which also sets _isAnimStop; the next ShowPanel
		// clears it again.
		HidePanel();
	}

	Coroutine AnimShowWindow() {
		const float TIME = 0.3f;
		return StartCoroutine(Move(0, 1, TIME));
	}

	Coroutine AnimHideWindow() {
		const float TIME = 0.3f;
		return StartCoroutine(Move(1, 0, TIME));
	}

	/// <summary>
	/// The alpha is set after each yield, so the first change shows one frame later. Mathf.Lerp
	/// clamps t to 0..1, so overshoot on the last frame still lands exactly on 'to'. Example: time
	/// 0.3 with 0.1 s frames gives about 0.33, 0.67, then 1.
	/// </summary>
	IEnumerator Move(float from, float to, float time) {
		if (_isAnimStop == true) {
			yield break;
		}

		if (_working == true) {
			// An overlapping fade is reported through LogUtils.Wtf, and this fade still proceeds.
			LogUtils.Wtf();
		}
		_working = true;

		float workingTime = 0;
		while (workingTime < time && _isAnimStop == false) {
			yield return null;
			workingTime += Game.Time.DeltaTime;
			CanvasGroup.alpha = Mathf.Lerp(from, to, workingTime / time);
		}

		// This is reached after an early stop too, so _working never stays set and a later Process
		// is not stuck waiting.
		_working = false;
	}

	#region anim progress

	Coroutine AnimProgressBars() {
		return StartCoroutine(ProgressBarMove(1.5f, new AnimateProgressBar[] { CreateAnimateProgressBar(Solders), CreateAnimateProgressBar(Farmers), CreateAnimateProgressBar(Food) }));
	}

	/// <summary>
	/// Picks which bar to animate from the sizes the row's UpdateInfo just set. A decrease bar
	/// larger than the main bar shrinks from minus to main. An increase bar larger than the main
	/// bar makes the main bar grow from main to plus. Anything else gives a bar that stays still.
	/// Example: main 0.4, inc 0.6, dec 0 matches the second case, so the main bar grows 0.4 to 0.6.
	/// </summary>
	AnimateProgressBar CreateAnimateProgressBar(GuiBsStatePlayPanelEconomyStatsInfo stats) {
		float main = stats.ProgressBars.ScrollbarMain.size;
		float plus = stats.ProgressBars.ScrollbarInc.size;
		float minus = stats.ProgressBars.ScrollbarDec.size;

		if (plus <= main && main < minus) {
			return new AnimateProgressBar {
				ScrollbarFrom = minus, ScrollbarTo = main, Scrollbar = stats.ProgressBars.ScrollbarDec, Text = stats.Text, ResultFrom = stats.ResultFrom, ResultTo = stats.ResultTo
			};
		} else if (minus <= main && main < plus) {
			return new AnimateProgressBar {
				ScrollbarFrom = main, ScrollbarTo = plus, Scrollbar = stats.ProgressBars.ScrollbarMain, Text = stats.Text, ResultFrom = stats.ResultFrom, ResultTo = stats.ResultTo
			};
		} else {
			return new AnimateProgressBar {
			ScrollbarFrom = main, ScrollbarTo = main, Scrollbar = stats.ProgressBars.ScrollbarMain, Text = stats.Text, ResultFrom = stats.ResultFrom, ResultTo = stats.ResultTo	
		};
		}
	}
	
	/// <summary>
	/// Moves every bar and number together with one shared t. The last frame has t at least 1,
	/// which Lerp clamps, so each bar ends on its target unless stopped. The number is truncated:
	/// ResultFrom 10, ResultTo 16 at t 0.5 shows "13".
	/// </summary>
	IEnumerator ProgressBarMove(float time, params AnimateProgressBar[] animProgressBars) {
		if (_isAnimStop == true) {
			yield break;
		}

		float workingTime = 0;
		while (workingTime < time && _isAnimStop == false) {
			workingTime += Game.Time.DeltaTime;

			float t = workingTime / time;
			for (int i = 0; i < animProgressBars.Length; i ++) {
				AnimateProgressBar animProgressBar = animProgressBars[i];
				animProgressBar.Scrollbar.size = Mathf.Lerp(animProgressBar.ScrollbarFrom, animProgressBar.ScrollbarTo, t);
				animProgressBar.Text.text = Convert.ToString((int)Mathf.Lerp(animProgressBar.ResultFrom, animProgressBar.ResultTo, t));
			}
			yield return null;
		}
	}

	#endregion

	#region icon

	private void InitIcons() {
		_iconDec = Resources.Load<Sprite>("Textures/icon_arrow_dec");
		_iconInc = Resources.Load<Sprite>("Textures/icon_arrow_inc");
		_iconEmpty = Resources.Load<Sprite>("Textures/icon_empty");

		Tool.DataIntegrity.CheckNotNull(_iconDec);
		Tool.DataIntegrity.CheckNotNull(_iconInc);
		Tool.DataIntegrity.CheckNotNull(_iconEmpty);
	}

	/// <summary>
	/// Only the sign matters: positive gives the increase arrow, negative the decrease arrow, and
	/// zero the empty icon.
	/// </summary>
	Sprite GetIcon(int value) {
		Sprite icon = _iconEmpty;
		if (value > 0) {
			icon = _iconInc;
		} else if (value < 0) {
			icon = _iconDec;
		}
		return icon;
	}

	#endregion

	// ----------------------------------------------------
	// News
	// ----------------------------------------------------

	void UpdateNews(int starve) {
		// When starvation ends, this returns before the text is set, so the hidden news panel
		// keeps the old message. With starve 0 and no news shown, the code falls through and
		// writes a zero count into the still-hidden panel.
		if (starve == 0 && _isDisplayNews == true) {
			SwitchFrameToStats();
			return;
		}
		if (starve != 0 && _isDisplayNews == false) {
			SwitchFrameToNewsStats();
		}

		News.text = STARVE_INFO + starve + PEOPLE_INFO;
	}

	void SwitchFrameToNewsStats() {
		SetFrame(true);
	}

	void SwitchFrameToStats() {
		SetFrame(false);
	}

	/// <summary>
	/// The stats frame and the news frame are never active together; the news panel follows the
	/// news frame.
	/// </summary>
	void SetFrame(bool isNewsStats) {
		StatsWindowFrame.SetActive(!isNewsStats);
		NewsStatsWindowFrame.SetActive(isNewsStats);
		NewsPanel.SetActive(isNewsStats);
		_isDisplayNews = isNewsStats;
	}
}
