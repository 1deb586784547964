/*
 * Protobuf record for one column span, from ColumnStart to ColumnEnd.
 */
using ProtoBuf;

[ProtoContract]
public class MapSegmentData
{
	[ProtoMember(1)]
	public short ColumnStart;
	
	[ProtoMember(2)]
	public short ColumnEnd;
}
