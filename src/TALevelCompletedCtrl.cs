/// <summary>
/// Trigger action that reports level completion under the model's PrefKey to Game.Static.Level;
/// Check logs a key that IsCorrectKey rejects, and SetModel caches the typed model both methods
/// read.
/// </summary>
public class TALevelCompletedCtrl : TriggerActionCtrl {
    private TALevelCompletedModel _model;

    public override void ActionHandler() {
        base.ActionHandler();
        Game.Static.Level.LevelCompleted(_model.PrefKey);
    }

    public override void Check() {
        base.Check();
        if (!Game.Static.Level.IsCorrectKey(_model.PrefKey)) {
            LogUtils.Wtf(_model.PrefKey + " is the incorrect pref key");
        }
    }

    public override void SetModel(TriggerActionModel model) {
        base.SetModel(model);
        _model = (TALevelCompletedModel)Model;
    }
}
