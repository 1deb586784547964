/*
 * Removes a share of the player's stored food.
 */
using ProtoBuf;
using UnityEngine;

[ProtoContract]
public class BonusFoodLost : Bonus
{
    protected override BonusCtrl CreateCtrlInstance()
    {
        return new BonusFoodLostCtrl();
    }
}

public class BonusFoodLostCtrl : BonusCtrl
{
    public override bool Execute()
    {
        // A storage of 200 with Propeties 15 removes 30; below 1 there is no effect.
        int cnt = (int)(Game.World.Player.Resources.Cs_Foodstorage * Data.Propeties01);
        if (cnt > 0)
        {
            Game.World.Player.Resources.RemoveFoodAndClamp(cnt);
            return true;
        }

        return false;
    }
}
