/*
 * Trigger action that shows a dialog with a localized title and message. Work is set when the
 * dialog opens and is cleared only by the OK button callback, so the action counts as working
 * until the player dismisses it. Check confirms both localization keys exist.
 */
using UnityEngine;

public class TAShowDialogCtrl : TriggerActionCtrl
{
    private TAShowDialogModel _model;

    public TAShowDialogCtrl()
    {
    }

    public override void ActionHandler()
    {
        base.ActionHandler();
        Work = true;
        Show(_model.TitleKey, _model.MessageKey);
    }

    public override void Check()
    {
        base.Check();
        if (!LocalizationManager.Exists(_model.TitleKey))
            LogUtils.Wtf("'" + _model.TitleKey + "' is the incorrect localization key");
        if (!LocalizationManager.Exists(_model.MessageKey))
            LogUtils.Wtf("'" + _model.MessageKey + "' is the incorrect localization key");
    }

    public override void SetModel(TriggerActionModel model)
    {
        base.SetModel(model);
        _model = (TAShowDialogModel)Model;
    }

    private void Show(string titleKey, string descriptionKey)
    {
        DialogWindow.Show(new DialogData()
        {
            Title = LocalizationManager.Get(titleKey),
            Message = LocalizationManager.Get(descriptionKey),
            BtnYesOkClickCallback = BtnOkCallback
        });
    }

    /// <summary>
    /// Clearing Work marks the dialog as dismissed.
    /// </summary>
    private void BtnOkCallback()
    {
        Work = false;
    }
}
