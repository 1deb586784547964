/*
 * Damages one randomly chosen fort of the player by a share of its power.
 */
using ProtoBuf;
using UnityEngine;

[ProtoContract]
public class BonusEarthquake : Bonus
{
    protected override BonusCtrl CreateCtrlInstance()
    {
        return new BonusEarthquakeCtrl();
    }
}

public class BonusEarthquakeCtrl : BonusCtrl
{
    public override bool Execute()
    {
        var fortCtrlList = Game.World.Player.FortCtrls;
        if (fortCtrlList.Count == 0)
        {
            return false;
        }

        // Random.Range with ints excludes the upper bound, so every index it returns is valid.
        LandscapeFortCtrl lftCtrl = fortCtrlList[Random.Range(0, fortCtrlList.Count)];
        if (!lftCtrl.Ready)
        {
            return false;
        }
        // Power 30 with Propeties 10 gives 3; a result below 1 means no effect.
        int cnt = (int)(lftCtrl.Power * Data.Propeties01);

        if (cnt > 0)
        {
            lftCtrl.BonusAttack(cnt);
            return true;
        }

        return false;
    }
}
