/*
 * Protobuf snapshot of the world: landscape data, map size and the player's land id.
 */
using System;
using ProtoBuf;

[ProtoContract]
public class WorldData
{
	#region Variables

	[ProtoMember(1)]
	public LandscapeData[] LandscapeDataArray;

	[ProtoMember(2)]
	public Point2Int MapSize;

	[ProtoMember(3)]
	public Byte PlayerLandId;
	#endregion
}
