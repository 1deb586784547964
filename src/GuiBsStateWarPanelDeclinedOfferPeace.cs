/// <summary>
/// An acknowledgement dialog whose OK button only hides it, going through the base class's click
/// blocking.
/// </summary>
public class GuiBsStateWarPanelDeclinedOfferPeace : GuiDialogOk
{
    protected override void Awake()
    {
        base.Awake();
        BtnOk.onClick.AddListener(
            () => ClickWithBlockCallback(delegate
            {
                HidePanel();
            }));
    }
}
