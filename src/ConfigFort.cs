/*
 * Protobuf config for a fort: its radius, multiplier, power, regeneration, build cost, image name,
 * stars, and the id of the config it upgrades to.
 */
using ProtoBuf;

[ProtoContract]
public class ConfigFort : Config
{
    [ProtoMember(1)]
    public readonly int Radius;
    [ProtoMember(2)]
    public readonly float Multiplier;
    [ProtoMember(3)]
    public readonly int Power;
    [ProtoMember(4)]
    public readonly int Regeneration;
    /// <summary>
    /// This field and the next two are marked with GoogleSpreadsheet CanBeEmptyString, unlike the
    /// other fields.
    /// </summary>
    [GoogleSpreadsheet(CanBeEmptyString = true)]
    [ProtoMember(5)]
    public readonly string UpgradeConfigId;
    [GoogleSpreadsheet(CanBeEmptyString = true)]
    [ProtoMember(6)]
    public readonly int TurnToBuild;
    [GoogleSpreadsheet(CanBeEmptyString = true)]
    [ProtoMember(7)]
    public readonly int FarmersToBuild;
    [ProtoMember(8)]
    public readonly string ImageName;
    [ProtoMember(9)]
    public readonly byte Stars;
}
