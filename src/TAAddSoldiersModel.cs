/*
 * Protobuf contract naming the country and the soldier count to add.
 */
using ProtoBuf;

[ProtoContract]
public class TAAddSoldiersModel : TriggerActionModel {
    [ProtoMember(1)]
    public readonly string CountryName;
    [ProtoMember(2)]
    public readonly int Value;
}
