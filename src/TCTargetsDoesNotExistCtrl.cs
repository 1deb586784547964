/*
 * Condition that holds while none of the listed countries and forts exist. SetModel copies the
 * model arrays into lists, turning null into empty lists. ConditionHandler then starts from true
 * and scans each country, returning false as soon as it meets a listed country name or a listed
 * fort id. With both lists empty, it is always true.
 */
using System.Collections.Generic;
using UnityEngine;

public class TCTargetsDoesNotExistCtrl : TriggerConditionCtrl
{
    private TCTargetsDoesNotExistModel _model;
    private List<string> _fortIdList;
    private List<string> _countryNameList;

    public TCTargetsDoesNotExistCtrl()
    {
    }

    public override void ConditionHandler()
    {
        base.ConditionHandler();
        IsDone = true;
        for (var i = 0; i < Game.World.CountryCtrls.Length; i++)
        {
            var countryCtrl = Game.World.CountryCtrls[i];
            if (_countryNameList.Contains(countryCtrl.LandName))
            {
                IsDone = false;
                return;
            }

            var fortCtrls = countryCtrl.FortCtrls;
            if (fortCtrls == null) continue;
            for (var j = 0; j < fortCtrls.Count; j++)
            {
                if (!_fortIdList.Contains(fortCtrls[j].FortId)) continue;
                IsDone = false;
                return;
            }
        }
    }

    public override void Check()
    {
        base.Check();
        // Only country names are validated here; fort ids are not checked.
        for (var i = 0; i < _countryNameList.Count; i++)
            if (Constants.GetCountryId(_countryNameList[i]) == -1)
                LogUtils.Wtf(_countryNameList[i] + " is the incorrect name of the country");
    }

    public override void SetModel(TriggerConditionModel model)
    {
        base.SetModel(model);
        _model = (TCTargetsDoesNotExistModel)Model;
        // Null arrays become empty lists so ConditionHandler and Check can call Contains and Count
        // without null tests.
        _fortIdList = _model.FortIdArray != null
            ? new List<string>(_model.FortIdArray)
            : new List<string>();
        _countryNameList = _model.CountryNameArray != null
            ? new List<string>(_model.CountryNameArray)
            : new List<string>();
    }
}
