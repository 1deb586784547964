/// <summary>
/// Trigger action that, with probability Chance, moves part of one country's population into
/// soldiers of another country. ActionHandler acts only while Game.IsStarted is false, finds both
/// countries, rolls IsRebel, then calls ToRebel, which takes the configured shares of war-group
/// soldiers, free soldiers and free farmers from the first country and gives their sum as soldiers
/// to the rebels owner, who is set to send them against it. Check logs unknown names and any
/// fraction outside [0, 1].
/// </summary>
public class TARebelCtrl : TriggerActionCtrl {

    private TARebelModel _model;

    public override void ActionHandler() {
        base.ActionHandler();

        if (Game.IsStarted)
            return;

        LandscapeCountryCtrl countryToRebelCtrl = null;
        LandscapeCountryCtrl rebelsOwner = null;

        // No break: the last match for each name wins, and equal names leave rebelsOwner null so
        // nothing happens.
        for (var i = 0; i < Game.World.CountryCtrls.Length; i++) {
            if (Game.World.CountryCtrls[i].LandName == _model.CountryNameToRebel) {
                countryToRebelCtrl = Game.World.CountryCtrls[i];
            }
            else if (Game.World.CountryCtrls[i].LandName == _model.RebelsOwnerName) {
                rebelsOwner = Game.World.CountryCtrls[i];
            }
        }

        if (countryToRebelCtrl == null || rebelsOwner == null)
            return;

        if (!IsRebel(_model.Chance))
            return;

        ToRebel(countryToRebelCtrl, rebelsOwner);
    }

    public override void Check() {
        base.Check();
        if (Constants.GetCountryId(_model.CountryNameToRebel) == -1) {
            LogUtils.Wtf(_model.CountryNameToRebel + " is the incorrect name of the country");
        }
        if (Constants.GetCountryId(_model.RebelsOwnerName) == -1) {
            LogUtils.Wtf(_model.RebelsOwnerName + " is the incorrect name of the country");
        }
        if (_model.Chance < 0.0f || _model.Chance > 1.0f) {
            LogUtils.Wtf("Chance=" + _model.Chance + " must be in the range of [0.0f : 1.0f]");
        }
        if (_model.SoldersInAtkPer < 0.0f || _model.SoldersInAtkPer > 1.0f) {
            LogUtils.Wtf("SoldersInAtkPer=" + _model.SoldersInAtkPer + " must be in the range of [0.0f : 1.0f]");
        }
        if (_model.SoldersInDefPer < 0.0f || _model.SoldersInDefPer > 1.0f) {
            LogUtils.Wtf("SoldersInAtkPer=" + _model.SoldersInDefPer + " must be in the range of [0.0f : 1.0f]");
        }
        if (_model.FarmersPer < 0.0f || _model.FarmersPer > 1.0f) {
            LogUtils.Wtf("SoldersInAtkPer=" + _model.FarmersPer + " must be in the range of [0.0f : 1.0f]");
        }
    }

    public override void SetModel(TriggerActionModel model) {
        base.SetModel(model);
        _model = (TARebelModel)Model;
    }

    private bool IsRebel(float chance) {
        // Unity's Random.value lies in [0, 1], so Chance 1 always passes and Chance 0.3 passes in
        // about 30% of calls.
        return chance >= UnityEngine.Random.value;
    }

    private void ToRebel(LandscapeCountryCtrl countryToRebel, LandscapeCountryCtrl rebelsOwner) {
        var soldiersInAtk = countryToRebel.Resources.SoldiersToAttack;
        var soldiersInDef = countryToRebel.Resources.GetFreeSoldiersToAttack();
        var farmers = countryToRebel.Resources.GetFreeFarmersWithoutF2S();

        // Casts truncate toward zero: 3 farmers at FarmersPer 0.25 give 0 rebels.
        var soldersToAtk = (int)(soldiersInAtk * _model.SoldersInAtkPer);
        var soldersToDef = (int)(soldiersInDef * _model.SoldersInDefPer);
        var farmersToDef = (int)(farmers * _model.FarmersPer);

        // Soldiers leave each war group in proportion to its share of soldiersInAtk, which is
        // nonzero here since soldersToAtk is. Example: groups of 75 and 25 out of 100 with
        // soldersToAtk 50 lose (int)37.5 = 37 and (int)12.5 = 12.
        if (soldersToAtk != 0) {
            var aliveSoldiersCount = 0;
            var warGroups = countryToRebel.Policy.GetWarGroups();
            for (var i = 0; i < warGroups.Length; i++) {
                if (aliveSoldiersCount >= soldersToAtk)
                    break;

                var group = warGroups[i];
                var sPer = (float)group.AliveSoldierCount / soldiersInAtk;
                var toRemove = (int)(sPer * soldersToAtk);
                aliveSoldiersCount += toRemove;
                group.SetSoldiers(group.AliveSoldierCount - toRemove);
            }
            // The truncated total really removed, 49 in that example, replaces the requested count
            // so later sums match what the groups lost.
            soldersToAtk = aliveSoldiersCount;
        }

        var rebelsCount = soldersToAtk + soldersToDef + farmersToDef;
        // With nothing to move, neither country is touched.
        if (rebelsCount == 0)
            return;

        countryToRebel.Resources.ProcessRebelSoldier(soldersToAtk + soldersToDef);
        countryToRebel.Resources.ProcessRebelFarmers(farmersToDef);

        // Example: 49 attack soldiers, 10 free soldiers and 5 farmers give the owner 64 soldiers,
        // all set against the rebelling country from a random border cell of it.
        rebelsOwner.Resources.AddSoldiers(rebelsCount);
        rebelsOwner.Policy.SetSoldiersToRebel(countryToRebel.LandId, rebelsCount,
            countryToRebel.GetRandomBorderCellPosition());
    }
}
