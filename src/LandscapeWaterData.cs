/*
 * Protobuf land-data subtype for water; adds no fields.
 */
using ProtoBuf;

[ProtoContract]
public class LandscapeWaterData : LandscapeLandData
{
}
