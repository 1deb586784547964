/*
 * Shows the manager window with stats, economy and war tabs plus a convert panel that is always
 * present. Awake initialises each tab, wires its button to SelectManagerTab, caches the components
 * found on the tab panels, and opens the stats tab. UpdateInfo refreshes all four sub-panels
 * whichever tab is showing.
 */
using UnityEngine;

public class GuiBsStatePlayPanelManager : GuiPanel {

	public UiTab TabStats;
	public UiTab TabEco;
	public UiTab TabWar;

	public GameObject PanelConvert;

	public GuiBsStatePlayPanelManagerStats Stats { get; private set; }
	public GuiBsStatePlayPanelManagerEconomy Economy { get; private set; }
	public GuiBsStatePlayPanelManagerWar War { get; private set; }
	public GuiBsStatePlayPanelManagerConvert Convert { get; private set; }

	#region unity base

	protected override void Awake() {
		base.Awake();

		TabStats.Init();
		TabStats.Button.onClick.AddListener(() => SelectManagerTab(TabStats));
		
		TabEco.Init();
		TabEco.Button.onClick.AddListener(() => SelectManagerTab(TabEco));
		
		TabWar.Init();
		TabWar.Button.onClick.AddListener(() => SelectManagerTab(TabWar));

		Stats = TabStats.Panel.GetComponent<GuiBsStatePlayPanelManagerStats>();
		// A missing stats component is reported through LogUtils.Wtf, and Awake carries on.
		if (Stats == null) LogUtils.Wtf();

		Economy = TabEco.Panel.GetComponent<GuiBsStatePlayPanelManagerEconomy>();

		War = TabWar.Panel.GetComponent<GuiBsStatePlayPanelManagerWar>();

		Convert = PanelConvert.GetComponent<GuiBsStatePlayPanelManagerConvert>();

		SelectManagerTab(TabStats);
	}

	#endregion

	/// <summary>
	/// Maps the manager toggle onto ShowPanel or HidePanel.
	/// </summary>
	public void DisplayPanel(bool isEnable) {
		if (isEnable == true) {
			ShowPanel();
		} else {
			HidePanel();
		}
	}

	public void UpdateInfo() {
		Stats.UpdateInfo();
		Economy.UpdateInfo();
		War.UpdateWarList();
		Convert.UpdateInfo();
	}

	public void UpdateSlider() {
		Convert.UpdateSlider();
	}

#region private members

	/// <summary>
	/// Afterwards exactly one tab panel is active; a tab that matches none is reported and all
	/// three are hidden.
	/// </summary>
	void SelectManagerTab(UiTab tab) {
		if (tab == TabStats) {
			ShowTabStats();
			HideTabEco();
			HideTabWar();
		} else if (tab == TabEco) {
			HideTabStats();
			ShowTabEco();
			HideTabWar();
		} else if (tab == TabWar) {
			HideTabStats();
			HideTabEco();
			ShowTabWar();
		} else {
			LogUtils.Wtf(tab);
			HideTabStats();
			HideTabEco();
			HideTabWar();
		}
	}

	void EnableTab(UiTab tab, bool isEnable) {
		// The open tab's button cannot be clicked, so selecting it again is impossible while its
		// panel is shown.
		tab.Button.interactable = !isEnable;
		tab.Panel.SetActive(isEnable);
	}

	void ShowTabStats() {
		EnableTab(TabStats, true);
	}

	void HideTabStats() {
		EnableTab(TabStats, false);
	}

	void ShowTabEco() {
		EnableTab(TabEco, true);
	}

	void HideTabEco() {
		EnableTab(TabEco, false);
	}

	void ShowTabWar() {
		EnableTab(TabWar, true);
	}

	void HideTabWar() {
		EnableTab(TabWar, false);
	}

#endregion
}
