/*
 * Condition that compares one fort's Power with a threshold. ConditionHandler finds the first fort
 * with the model's FortId across all countries and, when a ConfigId is given, requires it to
 * match. It sets IsDone if the power meets the threshold in the chosen direction. A fort that is
 * not found, or has the wrong config, leaves IsDone false.
 */
using UnityEngine;

public class TCFortPowerCtrl : TriggerConditionCtrl
{
    private TCFortPowerModel _model;

    public TCFortPowerCtrl()
    {
    }

    public override void ConditionHandler()
    {
        base.ConditionHandler();
        IsDone = false;
        var fortCtrl = default(LandscapeFortCtrl);
        for (var i = 0; i < Game.World.CountryCtrls.Length; i++)
        {
            var fortCtrls = Game.World.CountryCtrls[i].FortCtrls;
            if (fortCtrls == null) continue;
            for (var j = 0; j < fortCtrls.Count; j++)
            {
                if (_model.FortId != fortCtrls[j].FortId) continue;
                fortCtrl = fortCtrls[j];
                break;
            }

            if (fortCtrl != null) break;
        }

        if (fortCtrl == null) return;

        if (!string.IsNullOrEmpty(_model.ConfigId) && _model.ConfigId != fortCtrl.ConfigId) return;

        // Equality always passes, so IsAbove means at least Power and its absence means at most
        // Power. For example, Power 5 with a fort at 7 is true when IsAbove is set and false
        // otherwise.
        if (fortCtrl.Power == _model.Power)
            IsDone = true;
        else if (_model.IsAbove && fortCtrl.Power > _model.Power)
            IsDone = true;
        else if (!_model.IsAbove && fortCtrl.Power < _model.Power) IsDone = true;
    }

    public override void Check()
    {
        base.Check();
        Tool.DataIntegrity.CheckPositive(_model.Power);
        if (!string.IsNullOrEmpty(_model.ConfigId) &&
            !LandscapeFortCtrl.IsConfigId(_model.ConfigId))
            LogUtils.Wtf(_model.ConfigId + " is the incorrect ConfigId of the fort");
    }

    public override void SetModel(TriggerConditionModel model)
    {
        base.SetModel(model);
        _model = (TCFortPowerModel)Model;
    }
}
