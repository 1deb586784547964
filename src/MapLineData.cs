/*
 * Protobuf record for one map row: its row number and its column segments.
 */
using ProtoBuf;

[ProtoContract]
public class MapLineData
{
	[ProtoMember(1)]
	public short Row;
	
	[ProtoMember(2)]
	public MapSegmentData[] SegmentArray;
}
