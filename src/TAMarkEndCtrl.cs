/// <summary>
/// Trigger action that passes the model's end type, Defeat, Victory or MissionCompleted, to
/// Game.SetGameMarkEnd; SetModel caches the typed model.
/// </summary>
public class TAMarkEndCtrl : TriggerActionCtrl {
    private TAMarkEndModel _model;

    public override void ActionHandler() {
        base.ActionHandler();

        if (_model.Type == MarkEndType.Defeat) {
            Game.SetGameMarkEnd(MarkEndType.Defeat);
        }
        else if (_model.Type == MarkEndType.Victory) {
            Game.SetGameMarkEnd(MarkEndType.Victory);
        }
        else if (_model.Type == MarkEndType.MissionCompleted) {
            Game.SetGameMarkEnd(MarkEndType.MissionCompleted);
        }
        else {
            LogUtils.Wtf(_model.Type + " does not exist");
        }
    }

    public override void SetModel(TriggerActionModel model) {
        base.SetModel(model);
        _model = (TAMarkEndModel)Model;
    }
}
