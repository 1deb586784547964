/*
 * Condition that holds when both named countries exist and the first country's policy is at war
 * with the second. Countries are resolved by LandName on every evaluation, so a country that no
 * longer exists makes the result false. Check validates both names.
 */
using UnityEngine;

public class TCIsInWarCtrl : TriggerConditionCtrl
{
    private TCIsInWarModel _model;

    public TCIsInWarCtrl()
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

        // If the two names are equal, only landCtrl1 is filled, so IsDone is false.
        if (landCtrl1 == null || landCtrl2 == null)
            IsDone = false;
        else
            IsDone = landCtrl1.Policy.IsRelationWar(landCtrl2.LandId);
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
        _model = (TCIsInWarModel)Model;
    }
}
