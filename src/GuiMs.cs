/*
 * Main-menu controller that keeps one panel shown at a time. Start shows the main menu. ShowPanel
 * hides the current panel before showing the requested one, with integrity checks that the current
 * panel is visible and the new one is hidden. The static Instance lets panels switch to each
 * other.
 */
using UnityEngine;
using UnityEngine.UI;

public class GuiMs : MonoBehaviour
{
    public static GuiMs Instance { get; private set; }
    public CanvasScaler CanvasScaler;
    public GuiPanel PanelMainMenu, PanelCampaignBuy, PanelCampaignFull, PanelCustomGame, PanelSettings;
    /// <summary>
    /// The panel currently shown; it is null only between ClosePanelInner and ShowPanelInner.
    /// </summary>
    private GuiPanel _panel;

    private void Awake()
    {
        Tool.DataIntegrity.CheckNotNull(PanelMainMenu);
        Tool.DataIntegrity.CheckNotNull(PanelCampaignBuy);
        Tool.DataIntegrity.CheckNotNull(PanelCampaignFull);
        Tool.DataIntegrity.CheckNotNull(PanelCustomGame);
        Tool.DataIntegrity.CheckNotNull(PanelSettings);
        if (Instance != null) LogUtils.Wtf();
        Instance = this;
        CanvasScaler.referenceResolution = Constants.Canvas.REFERENCE_RESOLUTION;
    }

    private void Start()
    {
        ShowPanelInner(PanelMainMenu);
    }

    public void ShowPanel(GuiPanel panel)
    {
        Tool.DataIntegrity.CheckNotNull(panel);
        // Closing must come first, because ShowPanelInner requires _panel to be null.
        ClosePanelInner();
        ShowPanelInner(panel);
    }

    private void ClosePanelInner()
    {
        Tool.DataIntegrity.CheckTrue(_panel.IsVisible);
        _panel.HidePanel();
        _panel = null;
    }

    private void ShowPanelInner(GuiPanel panel)
    {
        Tool.DataIntegrity.CheckNotNull(panel);
        Tool.DataIntegrity.CheckNull(_panel);
        Tool.DataIntegrity.CheckFalse(panel.IsVisible);
        _panel = panel;
        _panel.ShowPanel();
    }
}
