/// <summary>
/// Trigger action that takes Value food from the named country through RemoveFoodAndClamp. SetModel
/// must run before ActionHandler or Check, since only it assigns the typed _model both read; Check
/// logs an unknown CountryName and passes Value to CheckPositive.
/// </summary>
public class TARemoveFoodCtrl : TriggerActionCtrl {

    private TARemoveFoodModel _model;

    public override void ActionHandler() {
        base.ActionHandler();

        // Only the first country whose LandName equals CountryName is used; with no match the
        // action does nothing.
        LandscapeCountryCtrl countryCtrl = null;
        for (var i = 0; i < Game.World.CountryCtrls.Length; i++) {
            if (Game.World.CountryCtrls[i].LandName != _model.CountryName) continue;
            countryCtrl = Game.World.CountryCtrls[i];
            break;
        }

        if (countryCtrl == null)
            return;

        countryCtrl.Resources.RemoveFoodAndClamp(_model.Value);
    }

    public override void Check() {
        base.Check();
        if (Constants.GetCountryId(_model.CountryName) == -1) {
            LogUtils.Wtf(_model.CountryName + " is the incorrect name of the country");
        }
        Tool.DataIntegrity.CheckPositive(_model.Value);
    }

    public override void SetModel(TriggerActionModel model) {
        base.SetModel(model);
        _model = (TARemoveFoodModel)Model;
    }
}
