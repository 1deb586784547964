/*
 * Base data for a random bonus event, read through protobuf-net, with a factory that pairs the
 * data with its controller.
 */
using ProtoBuf;

/// <summary>
/// Subtype tags 10 to 16 identify the concrete bonus in the serialized data.
/// </summary>
[ProtoContract]
[ProtoInclude(10, typeof(BonusEmpty))]
[ProtoInclude(11, typeof(BonusFoodLost))]
[ProtoInclude(12, typeof(BonusRebel))]
[ProtoInclude(13, typeof(BonusLuckyStart))]
[ProtoInclude(14, typeof(BonusRobATraider))]
[ProtoInclude(15, typeof(BonusEarthquake))]
[ProtoInclude(16, typeof(BonusRunaway))]
public abstract class Bonus
{
    [ProtoMember(1)]
    public readonly int Chance;

    [ProtoMember(2)]
    public readonly int Propeties;

    /// <summary>
    /// Propeties as a fraction of 100, so 25 gives 0.25.
    /// </summary>
    public float Propeties01
    {
        get
        {
            return Propeties * 0.01f;
        }
    }

    public BonusCtrl CreateCtrl()
    {
        var ctrl = CreateCtrlInstance();
        ctrl.SetData(this);
        return ctrl;
    }

    protected abstract BonusCtrl CreateCtrlInstance();
}
