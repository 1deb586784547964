/*
 * Protobuf contract naming the country and the soldier count to remove.
 */
using ProtoBuf;

[ProtoContract]
public class TARemoveSoldiersModel : TriggerActionModel {
    [ProtoMember(1)]
    public readonly string CountryName;
    [ProtoMember(2)]
    public readonly int Value;

}
