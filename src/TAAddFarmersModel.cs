/*
 * Protobuf contract naming the country and the farmer count to add.
 */
using ProtoBuf;

[ProtoContract]
public class TAAddFarmersModel : TriggerActionModel {

    [ProtoMember(1)]
    public readonly string CountryName;
    [ProtoMember(2)]
    public readonly int Value;

}
