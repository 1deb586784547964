/*
 * Adds food equal to a share of the player's current food storage.
 */
using ProtoBuf;

[ProtoContract]
public class BonusRobATraider : Bonus
{
    protected override BonusCtrl CreateCtrlInstance()
    {
        return new BonusRobATraiderCtrl();
    }
}

public class BonusRobATraiderCtrl : BonusCtrl
{
    public override bool Execute()
    {
        // A storage of 90 at 10 adds 9; below 1 nothing happens.
        int cnt = (int)(Game.World.Player.Resources.Cs_Foodstorage * Data.Propeties01);
        if (cnt > 0)
        {
            Game.World.Player.Resources.AddFoodAndClamp(cnt);
            return true;
        }

        return false;
    }
}
