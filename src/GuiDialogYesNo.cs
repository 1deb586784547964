/*
 * Dialog base with Yes and No buttons; Awake checks that both are assigned.
 */
using UnityEngine.UI;

public class GuiDialogYesNo : GuiDialog
{
    public Button BtnYes;
    public Button BtnNo;

    protected override void Awake()
    {
        base.Awake();
        Tool.DataIntegrity.CheckNotNull(BtnYes);
        Tool.DataIntegrity.CheckNotNull(BtnNo);
    }
}
