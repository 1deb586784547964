/*
 * Protobuf contract naming the country and its new AttackFort multiplier value.
 */
using ProtoBuf;

[ProtoContract]
public class TASetAIMultiplierAFModel : TriggerActionModel {

    [ProtoMember(1)]
    public readonly string CountryName;
    [ProtoMember(2)]
    public readonly float AFScript;

}
