/*
 * Dialog base with a single OK button, which Awake checks is assigned.
 */
using UnityEngine.UI;

public class GuiDialogOk : GuiDialog
{
    public Button BtnOk;

    protected override void Awake()
    {
        base.Awake();
        Tool.DataIntegrity.CheckNotNull(BtnOk);
    }
}
