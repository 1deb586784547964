/*
 * Condition whose result is just the model's Flag, read again on every ConditionHandler call; it
 * adds no Check of its own.
 */
using UnityEngine;

public class TCEmptyCtrl : TriggerConditionCtrl
{
    private TCEmptyModel _model;

    public TCEmptyCtrl()
    {
    }

    public override void ConditionHandler()
    {
        base.ConditionHandler();
        IsDone = _model.Flag;
    }

    public override void SetModel(TriggerConditionModel model)
    {
        base.SetModel(model);
        _model = (TCEmptyModel)Model;
    }
}
