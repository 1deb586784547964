/*
 * Protobuf land data with a byte Id; subtypes tagged 10 and 11.
 */
using ProtoBuf;

[ProtoContract]
[ProtoInclude(10, typeof(LandscapeCountryData))]
[ProtoInclude(11, typeof(LandscapeWaterData))]
public class LandscapeLandData : LandscapeData
{
	[ProtoMember(1)] public byte Id;
}
