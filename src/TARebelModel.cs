/*
 * Protobuf contract for a rebellion: target and owner country names, trigger Chance, and the
 * fractions of attack soldiers, free soldiers and farmers that rebel.
 */
using ProtoBuf;

[ProtoContract]
public class TARebelModel : TriggerActionModel {

    [ProtoMember(1)]
    public readonly string CountryNameToRebel;
    [ProtoMember(2)]
    public readonly string RebelsOwnerName;
    [ProtoMember(3)]
    public readonly float Chance;
    [ProtoMember(4)]
    public readonly float SoldersInAtkPer;
    [ProtoMember(5)]
    public readonly float SoldersInDefPer;
    [ProtoMember(6)]
    public readonly float FarmersPer;

}
