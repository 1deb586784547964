/*
 * Protobuf contract for placing a fort: owner country, fort config id, fort id, grid column and
 * row, and a mission flag.
 */
using ProtoBuf;

[ProtoContract]
public class TAPlaceFortModel : TriggerActionModel {
    [ProtoMember(1)]
    public readonly string OwnerName;
    [ProtoMember(2)]
    public readonly string FortConfigId;
    [ProtoMember(3)]
    public readonly string FortId;
    [ProtoMember(4)]
    public readonly int Column;
    [ProtoMember(5)]
    public readonly int Row;
    [ProtoMember(6)]
    public readonly bool Mission;
}
