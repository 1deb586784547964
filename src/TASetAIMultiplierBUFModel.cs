/*
 * Protobuf contract naming the country and its new BuildUpgradeFort multiplier value.
 */
using ProtoBuf;

[ProtoContract]
public class TASetAIMultiplierBUFModel : TriggerActionModel {

    [ProtoMember(1)]
    public readonly string CountryName;
    [ProtoMember(2)]
    public readonly float BUFScript;

}
