/*
 * A bonus whose Execute always reports no effect, so no message is shown.
 */
using ProtoBuf;

[ProtoContract]
public class BonusEmpty : Bonus
{
    protected override BonusCtrl CreateCtrlInstance()
    {
        return new BonusEmptyCtrl();
    }
}

public class BonusEmptyCtrl : BonusCtrl
{
    public override bool Execute()
    {
        return false;
    }
}
