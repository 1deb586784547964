/*
 * Moves a share of a random neighbour's free attack soldiers to the player.
 */
using ProtoBuf;
using UnityEngine;

[ProtoContract]
public class BonusRunaway : Bonus
{
    protected override BonusCtrl CreateCtrlInstance()
    {
        return new BonusRunawayCtrl();
    }
}

public class BonusRunawayCtrl : BonusCtrl
{
    public override bool Execute()
    {
        var player = Game.World.Player;
        var neighbourLands = Game.World.GetNeighbourCountryLandIdArray(player.LandId);
        // A player with no neighbours gets no effect.
        if (neighbourLands.Length == 0)
            return false;
        int friendLandId = neighbourLands[Random.Range(0, neighbourLands.Length)];
        var friend = Game.World.GetCountry(friendLandId, true);
        // The same count is removed from the neighbour and added to the player, so 40 free at 10
        // moves 4.
        int cnt = (int)(friend.Resources.GetFreeSoldiersToAttack() * Data.Propeties01);
        if(cnt > 0)
        {
            friend.Resources.RemoveSoldiersAndClamp(cnt);
            player.Resources.AddSoldiersAndClamp(cnt);
            return true;
        }

        return false;
    }
}
