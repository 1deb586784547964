/// <summary>
/// A confirmation dialog whose OK button records a war declaration in the player's policy and then
/// closes.
/// </summary>
public class GuiBsStateWarPanelDeclareWar : GuiDialogOk
{
    protected override void Awake()
    {
        base.Awake();
        BtnOk.onClick.AddListener(
            () => ClickWithBlockCallback(
                delegate
                {
                    var player = Game.World.Player;
                    // Uses the defender id and pivot stored by the last UpdateInfo call, so the
                    // dialog must be filled before it is shown.
                    player.Policy.AddDeclareWar(DefenderCsid, IconPivot, false);
                    HidePanel();
                }));
    }
}
