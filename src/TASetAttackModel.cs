/*
 * Attacker and defender country names plus the number of soldiers sent.
 */
using ProtoBuf;

[ProtoContract]
public class TASetAttackModel : TriggerActionModel
{
    [ProtoMember(1)] public readonly string AttackerCountryName;
    [ProtoMember(2)] public readonly string DefenderCountryName;
    [ProtoMember(3)] public readonly int Soldiers;
}
