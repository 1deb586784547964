/*
 * Protobuf config for a rock: its size, pixels per unit, occupied cells, defense coefficient and
 * image.
 */
using ProtoBuf;

[ProtoContract]
public class ConfigRock : Config
{
    [ProtoMember(1)]
    public Point2Int RockSize;
    [ProtoMember(2)]
    public byte PixelsPerUnit;
    [ProtoMember(3)]
    public Point2Int[] Cells;
    [ProtoMember(4)]
    public float DefenseCoef;
    [ProtoMember(5)]
    public string ImageName;
}
