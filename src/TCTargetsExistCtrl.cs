/*
 * Condition that holds once every listed fort id is found on some country. ConditionHandler clears
 * a reused set and walks every country's forts, adding each listed id it meets. It stops with
 * IsDone true when the set's size reaches the number of distinct listed ids.
 */
using System.Collections.Generic;
using UnityEngine;

public class TCTargetsExistCtrl : TriggerConditionCtrl
{
    private TCTargetsExistModel _model;
    private List<string> _fortIdList;

    private readonly HashSet<string> _cachedFortIdList =
        new HashSet<string>();

    public TCTargetsExistCtrl()
    {
    }

    public override void ConditionHandler()
    {
        base.ConditionHandler();
        IsDone = false;
        ReinitCachedFortIdList();
        for (var i = 0; i < Game.World.CountryCtrls.Length; i++)
        {
            var fortCtrls = Game.World.CountryCtrls[i].FortCtrls;
            if (fortCtrls == null) continue;
            for (var j = 0; j < fortCtrls.Count; j++)
            {
                if (_fortIdList.Contains(fortCtrls[j].FortId)) _cachedFortIdList.Add(fortCtrls[j].FortId);
                if (_cachedFortIdList.Count != _fortIdList.Count) continue;
                IsDone = true;
                return;
            }
        }
    }

    public override void SetModel(TriggerConditionModel model)
    {
        base.SetModel(model);
        _model = (TCTargetsExistModel)Model;
        // Duplicates are dropped so the size comparison can be met. For example, {"a","a","b"}
        // gives two ids, and finding forts a and b brings the set size to 2.
        _fortIdList = new List<string>(new HashSet<string>(_model.FortIdArray));
    }

    private void ReinitCachedFortIdList()
    {
        _cachedFortIdList.Clear();
    }
}
