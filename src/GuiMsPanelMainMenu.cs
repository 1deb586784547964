/*
 * Main menu panel. Campaign and Custom Game first ask whether to discard the save file, when one
 * exists. Load Last Game and Send Email are enabled only when that save exists. The other buttons
 * open settings, open a forum page, quit or unlock all levels. Release builds hide the
 * level-unlock and email buttons. On Start the purchase dialog may be shown.
 */
using UnityEngine;
using UnityEngine.UI;

public class GuiMsPanelMainMenu : GuiPanel
{
    public Button BtnCampaign, BtnCustomGame, BtnLoadLastGame, BtnSettings, BtnForum, BtnExit,
        BtnOpenAllLevels, BtnSendEmail;

    protected override void Awake()
    {
        base.Awake();
        // Uses the non-blocking call so the menu stays clickable while the reset question is open,
        // for example after the player answers No.
        BtnCampaign.onClick.AddListener(
            () => ClickWithoutBlockCallback(
                delegate
                {
                    ShowDialogAboutResetSave(delegate
                        {
                            GuiMs.Instance.ShowPanel(GuiMs.Instance.PanelCampaignFull);
                        });
                }));
        
        BtnCustomGame.onClick.AddListener(
            () => ClickWithoutBlockCallback(
                delegate
                {
                    ShowDialogAboutResetSave(delegate
                        {
                            GuiMs.Instance.ShowPanel(GuiMs.Instance.PanelCustomGame);
                        });
                }));

        // Checked once in Awake, so a save written afterwards is not reflected until this panel
        // wakes again.
        BtnLoadLastGame.interactable = Tool.IO.FileExists(Constants.SAVES_FULLNAME);
        BtnLoadLastGame.onClick.AddListener(
            () => ClickWithBlockCallback(
                delegate
                {
                    // Switching to load-game mode before setting Fullname tells the Battle scene
                    // to read the save file rather than a level.
                    MainGameSettings.Instance.SwitchToLoadGame();
                    MainGameSettings.Instance.Fullname = Constants.SAVES_FULLNAME;
                    SceneLoader.Load("Battle");
                }));

        BtnSettings.onClick.AddListener(() => ClickWithBlockCallback(delegate
        {
            GuiMs.Instance.ShowPanel(GuiMs.Instance.PanelSettings);
        }));

        BtnForum.onClick.AddListener(() => ClickWithoutBlockCallback(
            delegate
            {
                Application.OpenURL("http://forum.strategy-game.example/viewforum.php?f=8");
            }));

        BtnExit.onClick.AddListener(() => ClickWithBlockCallback(Application.Quit));

        BtnOpenAllLevels.interactable = true;
        BtnOpenAllLevels.onClick.AddListener(() => ClickWithoutBlockCallback(Game.Static.Level.OpenAllLevels));
        
		BtnSendEmail.interactable = Tool.IO.FileExists (Constants.SAVES_FULLNAME);
		BtnSendEmail.onClick.AddListener(() => ClickWithoutBlockCallback(
				() =>
		    {
                Game.SendBugToEnail(Constants.SAVES_FULLNAME);
            }));

        RefreshActiveBtns();
    }

    private void Start()
    {
        // Shown only when purchases may appear in the menu, nothing is owned and the last free
        // level's key exists; afterwards it asks the purchase system to stop offering it in the
        // menu.
        if (PurchaseSystem.CanShowPurchaseInMainMenu
            && Game.Static.Purchase.HasBalance() == false
            && Game.Static.Level.HasKey(Constants.CampaignLevels.LAST_FREE_LEVEL_KEY))
        {
            Game.Static.Purchase.ShowDialog();
            Game.Static.Purchase.DeactivatePanelOfPurchaseInMainMenu();
        }
    }

    private void ShowDialogAboutResetSave(MyDelegate yesClickCallback)
    {
        // Without a save there is nothing to lose, so the callback runs at once.
        if (Tool.IO.FileExists(Constants.SAVES_FULLNAME) == false)
        {
            yesClickCallback.Invoke();
            return;
        }
        // No does nothing and leaves the menu as it was; only Yes runs the callback.
        var dialogData = new DialogData
        {
            Title = LocalizationManager.Get("SystemWarning"),
            Message = LocalizationManager.Get("ResetSaveMessage"),
            BtnYesOkClickCallback = yesClickCallback,
            BtnNoClickCallback = () => { }
        };
        DialogWindow.Show(dialogData);
    }

    void RefreshActiveBtns()
    {
        // Non-release builds keep the debug buttons visible.
        if (Constants.RELEASE == false)
        {
            return;
        }

        BtnOpenAllLevels.gameObject.SetActive(false);
        BtnSendEmail.gameObject.SetActive(false);
    }
}
