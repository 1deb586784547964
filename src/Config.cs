/*
 * Protobuf base for all configs. The ProtoInclude tags let ConfigFile's Config array round-trip
 * each concrete subtype.
 */
using ProtoBuf;

[ProtoContract]
[ProtoInclude(1, typeof(ConfigFort))]
[ProtoInclude(2, typeof(ConfigRock))]
[ProtoInclude(3, typeof(ConfigCountry))]
[ProtoInclude(4, typeof(ConfigLevel))]
public class Config
{
    /// <summary>
    /// Tag 10 keeps the id clear of include tags 1 to 4.
    /// </summary>
    [ProtoMember(10)]
    public readonly string ConfigId;
}
