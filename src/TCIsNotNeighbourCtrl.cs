/*
 * Condition that holds when two named countries do not border each other. Both countries are
 * resolved by LandName on each evaluation, and Check validates both names.
 */
using UnityEngine;

public class TCIsNotNeighbourCtrl : TriggerConditionCtrl
{
    private TCIsNotNeighbourModel _model;

    public TCIsNotNeighbourCtrl()
    {
    }

    public override void ConditionHandler()
    {
        base.ConditionHandler();
        var landCtrl1 = default(LandscapeCountryCtrl);
        var landCtrl2 = default(LandscapeCountryCtrl);
        for (var i = 0; i < Game.World.CountryCtrls.Length; i++)
            if (Game.World.CountryCtrls[i].LandName == _model.CountryName1)
                landCtrl1 = Game.World.CountryCtrls[i];
            else if (Game.World.CountryCtrls[i].LandName == _model.CountryName2)
                landCtrl2 = Game.World.CountryCtrls[i];

        // When either country is not found, the result comes from CountriesExist: false gives true
        // and true gives false. For example, CountriesExist false with country 2 gone yields
        // IsDone true.
        if (landCtrl1 == null || landCtrl2 == null)
            IsDone = !_model.CountriesExist;
        else
            IsDone = !landCtrl1.IsNeighbour(landCtrl2.LandId);
    }

    public override void Check()
    {
        base.Check();
        if (Constants.GetCountryId(_model.CountryName1) == -1)
            LogUtils.Wtf(_model.CountryName1 + " is the incorrect name of the country");
        if (Constants.GetCountryId(_model.CountryName2) == -1)
            LogUtils.Wtf(_model.CountryName2 + " is the incorrect name of the country");
    }

    public override void SetModel(TriggerConditionModel model)
    {
        base.SetModel(model);
        _model = (TCIsNotNeighbourModel)Model;
    }
}
