/*
 * Adds farmers equal to a share of the player's free farmers.
 */
using ProtoBuf;
using UnityEngine;

[ProtoContract]
public class BonusLuckyStart : Bonus
{
    protected override BonusCtrl CreateCtrlInstance()
    {
        return new BonusLuckyStartCtrl();
    }
}

public class BonusLuckyStartCtrl : BonusCtrl
{
    public override bool Execute()
    {
        // 10 free farmers at 25 adds 2, because 2.5 is truncated.
        int cnt = (int)(Game.World.Player.Resources.Get_Cs_Farmers_Free() * Data.Propeties01);
        if (cnt > 0)
        {
            Game.World.Player.Resources.AddFarmersAndClamp(cnt);
            return true;
        }

        return false;
    }
}
