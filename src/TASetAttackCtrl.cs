/*
 * Trigger action that gives an attacker country extra soldiers and sends them against a defender
 * country. ActionHandler resolves both countries by LandName. It then issues an attack order if
 * the attacker's policy is already at war with the defender, or a rebel order otherwise. Check
 * validates both names and requires a positive soldier count.
 */
using UnityEngine;

public class TASetAttackCtrl : TriggerActionCtrl
{
    private TASetAttackModel _model;

    public TASetAttackCtrl()
    {
    }

    public override void ActionHandler()
    {
        base.ActionHandler();
        var attackerCtrl = default(LandscapeCountryCtrl);
        var defenderCtrl = default(LandscapeCountryCtrl);
        // One pass fills both slots, and a later match overwrites an earlier one. If both names
        // are equal, only the attacker slot is set, so the action returns at the null check.
        for (var i = 0; i < Game.World.CountryCtrls.Length; i++)
            if (Game.World.CountryCtrls[i].LandName == _model.AttackerCountryName)
                attackerCtrl = Game.World.CountryCtrls[i];
            else if (Game.World.CountryCtrls[i].LandName == _model.DefenderCountryName)
                defenderCtrl = Game.World.CountryCtrls[i];

        if (attackerCtrl == null || defenderCtrl == null) return;
        if (attackerCtrl.Policy.IsRelationWar(defenderCtrl.LandId))
        {
            var gridPoint = defenderCtrl.GetRandomBorderCellPosition(attackerCtrl.LandId);
            // The soldiers are granted first, then the same number is ordered out.
            attackerCtrl.Resources.AddSoldiers(_model.Soldiers);
            attackerCtrl.Policy.SetSoldiersToAttack(defenderCtrl.LandId, _model.Soldiers, gridPoint);
        }
        else
        {
            var gridPoint = defenderCtrl.GetRandomBorderCellPosition();
            attackerCtrl.Resources.AddSoldiers(_model.Soldiers);
            attackerCtrl.Policy.SetSoldiersToRebel(defenderCtrl.LandId, _model.Soldiers, gridPoint);
        }
    }

    public override void Check()
    {
        base.Check();
        if (Constants.GetCountryId(_model.AttackerCountryName) == -1)
            LogUtils.Wtf(_model.AttackerCountryName + " is the incorrect name of the country");
        if (Constants.GetCountryId(_model.DefenderCountryName) == -1)
            LogUtils.Wtf(_model.DefenderCountryName + " is the incorrect name of the country");
        Tool.DataIntegrity.CheckPositive(_model.Soldiers);
    }

    public override void SetModel(TriggerActionModel model)
    {
        base.SetModel(model);
        _model = (TASetAttackModel)Model;
    }
}
