/*
 * Protobuf contract naming the country and its new Attack multiplier value.
 */
using ProtoBuf;

[ProtoContract]
public class TASetAIMultiplierAttModel : TriggerActionModel {

    [ProtoMember(1)]
    public readonly string CountryName;
    [ProtoMember(2)]
    public readonly float AttScript;

}
