/*
 * Campaign mission list. Back returns to the main menu through GuiMs, and mission buttons start a
 * level in the Battle scene. Mission buttons after the first become clickable only when the
 * previous mission's completion key exists. This check runs in Awake and then every frame in
 * Update, so an unlock shows up without reopening the panel.
 */
using UnityEngine.UI;

public class GuiMsPanelCampaignFull : GuiPanel
{
    public Button BtnBack, BtnDonate, BtnMission1, BtnMission2, BtnMission3, BtnMission4;

    protected override void Awake()
    {
        base.Awake();
        BtnBack.onClick.AddListener(
            () => ClickWithBlockCallback(
                delegate
                {
                    GuiMs.Instance.ShowPanel(GuiMs.Instance.PanelMainMenu);
                }));

        BtnDonate.onClick.AddListener(
            () => ClickWithoutBlockCallback(Game.Static.Purchase.ShowDialog));

        BtnMission1.onClick.AddListener(
            () => ClickWithBlockCallback(
                delegate
                {
                    LoadLevel("NORMAN_CONQUEST_OF_ENGLAND");
                }));

        BtnMission2.onClick.AddListener(
            () => ClickWithBlockCallback(
                delegate
                {
                    LoadLevel("ORDINARY_LEVEL_1");
                }));

        BtnMission3.onClick.AddListener(
            () => ClickWithBlockCallback(
                delegate
                {
                    LoadLevel("INTRO_LEVEL_1");
                }));

		RefreshIntractableBtns ();
    }

	protected override void Update ()
	{
		RefreshIntractableBtns ();
	}

    public static void ResetLevels()
    {
        Game.Static.Level.Reset();
    }

    public static void LoadLevel(string levelId)
    {
        MainGameSettings.Instance.SwitchToLoadCampaign();
        // Level assets are addressed by a prefix, so INTRO_LEVEL_1 becomes Levels/INTRO_LEVEL_1.
        MainGameSettings.Instance.Fullname = "Levels/" + levelId;
        MainGameSettings.Instance.LevelId = levelId;
        SceneLoader.Load("Battle");
    }

	void RefreshIntractableBtns ()
	{
		// Each button checks the previous mission's key, so BtnMission3 checks ChampaignMission2;
		// BtnMission1 is never changed here.
		RefreshIntractableBtn (BtnMission2, 1);
		RefreshIntractableBtn (BtnMission3, 2);
		RefreshIntractableBtn (BtnMission4, 3);
	}

    void RefreshIntractableBtn (Button btn, int prevMissionId)
	{
        var key = "ChampaignMission" + prevMissionId;
        if (Game.Static.Level.IsCorrectKey(key) == false)
            LogUtils.Wtf(key + " is the incorrect pref key");
        // Set from HasKey on every call, so the button can also lock again if the key disappears.
        btn.interactable = Game.Static.Level.HasKey(key);
	}
}
