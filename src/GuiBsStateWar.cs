/*
 * Drives the war-stage GUI. It holds four diplomacy dialogs and a skip button. Each Show method
 * first loads a neighbor id and an icon pivot into one dialog through UpdateInfo, then shows that
 * dialog, so the dialog's buttons act on that neighbor. Awake checks that the dialogs are assigned
 * and wires the skip button to Game.ToSkip.
 */
using UnityEngine.UI;

public class GuiBsStateWar : GuiState
{
    public GuiDialog OfferPeace;
    public GuiDialog DeclareWar;
    public GuiDialog AcceptedOfferPeace;
    public GuiDialog DeclinedOfferPeace;
    public Button BtnSkip;

    protected override void Awake()
    {
        base.Awake();
        Tool.DataIntegrity.CheckNotNull(OfferPeace);
        Tool.DataIntegrity.CheckNotNull(DeclareWar);
        Tool.DataIntegrity.CheckNotNull(AcceptedOfferPeace);
        Tool.DataIntegrity.CheckNotNull(DeclinedOfferPeace);
        BtnSkip.onClick.AddListener(Game.ToSkip);
    }

    /// <summary>
    /// Identifies this state as War; GuiState uses this value to park the object offscreen in its
    /// own column.
    /// </summary>
    public override GuiStates State
    {
        get { return GuiStates.War; }
    }

    public void ShowOfferPeaceWindow(int neighborCsid, GridPoint2 pivot)
    {
        OfferPeace.UpdateInfo(neighborCsid, pivot);
        OfferPeace.ShowPanel();
    }

    public void ShowDeclareWarWindow(int neighborCsid, GridPoint2 pivot)
    {
        DeclareWar.UpdateInfo(neighborCsid, pivot);
        DeclareWar.ShowPanel();
    }

    public void ShowAcceptedOfferPeaceWindow(int neighborCsid, GridPoint2 pivot)
    {
        AcceptedOfferPeace.UpdateInfo(neighborCsid, pivot);
        AcceptedOfferPeace.ShowPanel();
    }

    public void ShowDeclinedOfferPeaceWindow(int neighborCsid, GridPoint2 pivot)
    {
        DeclinedOfferPeace.UpdateInfo(neighborCsid, pivot);
        DeclinedOfferPeace.ShowPanel();
    }
}
