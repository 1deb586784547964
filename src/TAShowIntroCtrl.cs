/*
 * Trigger action that opens the intro window with a localized message and timings from the model,
 * keeping Work true until the window's done callback fires.
 */
using UnityEngine;

public class TAShowIntroCtrl : TriggerActionCtrl
{
    private TAShowIntroModel _model;

    public TAShowIntroCtrl()
    {
    }

    public override void ActionHandler()
    {
        base.ActionHandler();
        Work = true;
        var data = new IntroData();
        data.Message = LocalizationManager.Get(_model.MessageKey);
        data.Delay = _model.Delay;
        // Negative animation values are skipped so IntroData keeps its own values, while zero and
        // above are copied. For example, AnimMessageEnd of -1 leaves that field untouched, but 0
        // overwrites it.
        if (_model.AnimBackgroundStart >= 0)
            data.AnimBackgroundStart = _model.AnimBackgroundStart;
        if (_model.AnimBackgroundEnd >= 0) data.AnimBackgroundEnd = _model.AnimBackgroundEnd;
        if (_model.AnimMessageStart >= 0)
            data.AnimMessageStart = _model.AnimMessageStart;
        if (_model.AnimMessageEnd >= 0) data.AnimMessageEnd = _model.AnimMessageEnd;
        data.DoneCallback = DoneCallback;
        IntroWindow.Show(data);
    }

    public override void Check()
    {
        base.Check();
        if (!LocalizationManager.Exists(_model.MessageKey))
            LogUtils.Wtf(_model.MessageKey + " is the incorrect localization key");
        // Only a negative Delay is reported; zero passes.
        if (_model.Delay < 0)
            LogUtils.Wtf(_model.Delay + " must be positive");
    }

    public override void SetModel(TriggerActionModel model)
    {
        base.SetModel(model);
        _model = (TAShowIntroModel)Model;
    }

    private void DoneCallback()
    {
        Work = false;
    }
}
