/*
 * Protobuf config describing one country: its name, a color as bytes, float arrays for several
 * actions, and a byte CountryId.
 */
using ProtoBuf;

[ProtoContract]
public class ConfigCountry : Config
{
    [ProtoMember(1)]
    public readonly string Name;
    [ProtoMember(2)]
    public readonly byte[] Color;
    [ProtoMember(3)]
    public readonly float[] DeclareWar;
    [ProtoMember(4)]
    public readonly float[] AttackFort;
    [ProtoMember(5)]
    public readonly float[] Attack;
    [ProtoMember(6)]
    public readonly float[] FarmersToSoldiers;
    [ProtoMember(7)]
    public readonly float[] BuildUpgradeFort;
    [ProtoMember(8)]
    public readonly byte CountryId;
}
