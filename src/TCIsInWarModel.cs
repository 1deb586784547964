/*
 * Names of the two countries whose war relation is tested.
 */
using ProtoBuf;

[ProtoContract]
public class TCIsInWarModel : TriggerConditionModel
{
    [ProtoMember(1)] public readonly string CountryName1;
    [ProtoMember(2)] public readonly string CountryName2;
}
