/*
 * Protobuf contract naming the country and the farmer count to remove.
 */
using ProtoBuf;

[ProtoContract]
public class TARemoveFarmersModel : TriggerActionModel {

    [ProtoMember(1)]
    public readonly string CountryName;
    [ProtoMember(2)]
    public readonly int Value;

}
