/*
 * Protobuf contract naming the country and its new DeclareWar multiplier value.
 */
using ProtoBuf;

[ProtoContract]
public class TASetAIMultiplierDwModel : TriggerActionModel {

    [ProtoMember(1)]
    public readonly string CountryName;
    [ProtoMember(2)]
    public readonly int DwScript;

}
