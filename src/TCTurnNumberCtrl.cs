/*
 * Condition that is true only on the exact turn given by the model; on any other turn, earlier or
 * later, IsDone is false. Check requires a positive turn number.
 */
using UnityEngine;

public class TCTurnNumberCtrl : TriggerConditionCtrl
{
    private TCTurnNumberModel _model;

    public TCTurnNumberCtrl()
    {
    }

    public override void ConditionHandler()
    {
        base.ConditionHandler();
        IsDone = Game.Time.Turn == _model.Number;
    }

    public override void Check()
    {
        base.Check();
        Tool.DataIntegrity.CheckPositive(_model.Number);
    }

    public override void SetModel(TriggerConditionModel model)
    {
        base.SetModel(model);
        _model = (TCTurnNumberModel)Model;
    }
}
