/*
 * Data for the F2S action: target country name and multiplier value.
 */
using ProtoBuf;

[ProtoContract]
public class TASetAIMultiplierF2SModel : TriggerActionModel
{
    [ProtoMember(1)] public readonly string CountryName;
    [ProtoMember(2)] public readonly float F2SScript;
}
