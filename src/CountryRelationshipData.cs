/*
 * Serializable relationship entry per land: peace flag and declaration cooldown counter.
 */
using ProtoBuf;


[ProtoContract]
public class CountryRelationshipData
{
    [ProtoMember(1)] public byte LandId;
    [ProtoMember(5)] public bool Peace;
    [ProtoMember(6)] public byte Cooldown;
}
