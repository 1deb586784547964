/// <summary>
/// A yes/no dialog for offering peace. Yes records a peace declaration for the stored defender in
/// the player's policy, and No just closes. Both go through ClickWithBlockCallback, so a second
/// click is ignored.
/// </summary>
public class GuiBsStateWarPanelOfferPeace : GuiDialogYesNo
{
    protected override void Awake()
    {
        base.Awake();

        BtnYes.onClick.AddListener(
            () => ClickWithBlockCallback(
                delegate
                {
                    var player = Game.World.Player;
                    player.Policy.AddDeclarePeace(DefenderCsid, IconPivot, false);
                    HidePanel();
                }));

        BtnNo.onClick.AddListener(
            () => ClickWithBlockCallback(
                delegate
                {
                    HidePanel();
                }));
    }
}
