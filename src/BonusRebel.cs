/*
 * Removes a share of the player's soldiers that are free for attack.
 */
using ProtoBuf;

[ProtoContract]
public class BonusRebel : Bonus
{
    protected override BonusCtrl CreateCtrlInstance()
    {
        return new BonusRebelCtrl();
    }
}

public class BonusRebelCtrl : BonusCtrl
{
    public override bool Execute()
    {
        // A result truncated to 0 reports no effect and changes nothing.
        int cnt = (int)(Game.World.Player.Resources.GetFreeSoldiersToAttack() * Data.Propeties01);
        if (cnt > 0)
        {
            Game.World.Player.Resources.RemoveSoldiersAndClamp(cnt);
            return true;
        }

        return false;
    }
}
