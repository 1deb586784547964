/*
 * Protobuf rock data: config id, pivot cell, image scale, rotation degrees.
 */
using ProtoBuf;

[ProtoContract]
public class LandscapeRockData : LandscapeData
{
	[ProtoMember(1)]
	public string ConfigId;

	[ProtoMember(2)]
	public Point2Int Pivot;

	[ProtoMember(3)]
	public float ImageScale;

	[ProtoMember(5)]
	public int ImageRotate;
}
