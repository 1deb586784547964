/// <summary>
/// Trigger action that builds a fort for the country named OwnerName at grid cell (Row, Column).
/// ActionHandler looks the fort config up by FortConfigId and hands CreateFort a LandscapeFortData
/// taking ConfigId and Power from the config and Id and Mission from the model. Check logs an
/// unknown owner, a pivot outside the grid and a missing config id; SetModel caches the typed
/// model.
/// </summary>
public class TAPlaceFortCtrl : TriggerActionCtrl {
    private TAPlaceFortModel _model;

    public override void ActionHandler() {
        base.ActionHandler();

        LandscapeCountryCtrl countryCtrl = null;
        for (var i = 0; i < Game.World.CountryCtrls.Length; i++) {
            if (Game.World.CountryCtrls[i].LandName != _model.OwnerName) continue;
            countryCtrl = Game.World.CountryCtrls[i];
            break;
        }

        // Unlike the resource actions, a missing owner is logged before returning.
        if (countryCtrl == null) {
            LogUtils.Wtf("Not found the country");
            return;
        }

        // Point2Int takes the row first, so Row 3 and Column 7 give a pivot at row 3, column 7.
        var fortPivot = new Point2Int(_model.Row, _model.Column);
        var fortConfig = Game.Static.ConfigDb.GetConfig<ConfigFort>(_model.FortConfigId);

        var fortData = new LandscapeFortData {
            ConfigId = fortConfig.ConfigId,
            Pivot = fortPivot,
            Power = fortConfig.Power,
            Id = _model.FortId,
            Mission = _model.Mission
        };
        countryCtrl.CreateFort(fortData);
    }

    public override void Check() {
        base.Check();
        if (Constants.GetCountryId(_model.OwnerName) == -1) {
            LogUtils.Wtf(_model.OwnerName + " is the incorrect name of the country");
        }
        var fortPivot = new Point2Int(_model.Row, _model.Column);
        if (!GridPoint2.InRange(fortPivot.row, fortPivot.column)) {
            LogUtils.Wtf("gridSize=" + GridPoint2.GridSize + " fortPivot=" + fortPivot);
        }
        if (!Game.Static.ConfigDb.ConfigExists(_model.FortConfigId)) {
            LogUtils.Wtf(_model.FortConfigId + " is the incorrect config fort");
        }
    }

    public override void SetModel(TriggerActionModel model) {
        base.SetModel(model);
        _model = (TAPlaceFortModel)Model;
    }
}
