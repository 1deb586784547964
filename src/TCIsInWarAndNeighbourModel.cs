/*
 * The two country names the war and border test compares.
 */
using ProtoBuf;

[ProtoContract]
public class TCIsInWarAndNeighbourModel : TriggerConditionModel
{
    [ProtoMember(1)] public readonly string CountryName1;
    [ProtoMember(2)] public readonly string CountryName2;
}
