/// <summary>
/// Trigger action that switches the game state machine to the model's NextGameState, cached by
/// SetModel.
/// </summary>
public class TAEndTurnCtrl : TriggerActionCtrl {
    private TAEndTurnModel _model;

    public override void ActionHandler() {
        base.ActionHandler();
        Game.Fsm.ChangeState(_model.NextGameState);
    }

    public override void SetModel(TriggerActionModel model) {
        base.SetModel(model);
        _model = (TAEndTurnModel)Model;
    }

}
